using UnityEngine;

public class GamePlayDialogScreen : MonoBehaviour
{
    GameContext gameContext;

    /// <summary>
    /// Gates Update so input is only handled while the dialog is on screen; Load sets it and Unload
    /// clears it.
    /// </summary>
    bool isView = false;
    /// <summary>
    /// Set by Load so the next Update returns early, which keeps a key release from that same frame
    /// from being handled by the newly shown dialog.
    /// </summary>
    bool isFirst = false;

    GameObject bgTexture;
    GameObject button1;
    GameObject button2;

    Sound sound;

    /// <summary>
    /// Runs when the dialog's scene first loads: it builds the widgets and then raises the
    /// context's load-complete signal, which lets any screen that subscribed with its Unload hide
    /// itself.
    /// </summary>
    void Start ()
    {
        gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
        sound = GameObject.Find("Sound").GetComponent<Sound>();
        InitButton();
        InitTexture();
        gameContext.DoSceneLoadComplete();
        isView = true;
        gameContext.isEscapeKeyDown = false;
    }

    /// <summary>
    /// Re-shows an instance that already exists instead of loading the scene again; InitButton and
    /// InitTexture only create objects whose fields are still null.
    /// </summary>
    public void Load()
    {
        InitButton();
        InitTexture();
        transform.position = Vector3.zero;
        isView = true;
        gameContext.isEscapeKeyDown = false;

        isFirst = true;
    }

    /// <summary>
    /// Hides the dialog by moving it off to x = 10 rather than destroying it, and unsubscribes so a
    /// later load-complete signal does not unload it again.
    /// </summary>
    public void Unload()
    {
        ReleaseButton();
        ReleaseTexture();
        transform.position = new Vector3(10.0f, 0.0f, 0.0f);
        gameContext.SceneLoadComplete -= Unload;
        isView = false;
    }

    void Update()
    {
        if (!isView)
        {
            return;
        }
        if(isFirst)
        {
            isFirst = false;
            return;
        }
        // Escape does the same as the second button. The shared context flag lets only the first
        // handler act on one press.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if(gameContext.isEscapeKeyDown == false)
            {
                gameContext.isEscapeKeyDown = true;
                OnClick2();
            }
        }
    }

    void InitButton()
    {
        // The null checks mean each button is created at most once per dialog instance.
        if(button1 == null)
        {
            button1 = new GameObject("button1");
            button1.AddComponent<Button>();
            button1.GetComponent<Button>().Init("Texture/1100_dialog_btn1", "Texture/1100_dialog_btn1_on",
                                                gameContext.GetSetPoint(80.0f, 110.5f, 0.5f), gameObject, false);
            button1.guiTexture.pixelInset = gameContext.GetResizeRect(141.0f, 51.0f);
            button1.GetComponent<Button>().OnClick += OnClick1;
        }
        if(button2 == null)
        {
            button2 = new GameObject("button2");
            button2.AddComponent<Button>();
            button2.GetComponent<Button>().Init("Texture/1100_dialog_btn2", "Texture/1100_dialog_btn2_on",
                                                gameContext.GetSetPoint(400.0f, 110.5f, 0.5f), gameObject, true);
            button2.guiTexture.pixelInset = gameContext.GetResizeRect(141.0f, 51.0f);
            button2.GetComponent<Button>().OnClick += OnClick2;
        }
    }

    void ReleaseButton()
    {
        if(button1 != null)
        {
            button1.GetComponent<Button>().Release();
        }
        if(button2 != null)
        {
            button2.GetComponent<Button>().Release();
        }
    }

    void InitTexture()
    {
        if(bgTexture == null)
        {
            bgTexture = new GameObject("backGround");
            bgTexture.AddComponent<TextureController>();
            bgTexture.GetComponent<TextureController>().Init("Texture/1100_dialog_bg",
                                                gameContext.GetSetPoint(240.0f, 360.0f, -1.0f), gameObject);
            // The background is sized to the full base resolution, so it covers the whole screen.
            bgTexture.GetComponent<TextureController>().guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
        }
    }
    void ReleaseTexture()
    {
        if(bgTexture != null)
        {
            bgTexture.GetComponent<TextureController>().Release();
        }
    }

    /// <summary>
    /// Switches to the start screen with title music when that screen already exists. Otherwise it
    /// loads that scene additively and defers this dialog's Unload until the new scene raises
    /// load-complete.
    /// </summary>
    void OnClick1()
    {
        // ゲームスタートシーン
        GameObject obj = GameObject.Find("GameStartScreen");
        if(obj != null)
        {
            if(sound != null)
            {
                sound.SetBgm(Sound.BgmName.TITLE);
                sound.PlayBgm();
            }
            obj.GetComponent<GameStartScreen>().Load();
            Unload();
        }
        else
        {
            Application.LoadLevelAdditive("GameStartScreen");
            gameContext.SceneLoadComplete += Unload;
        }
    }

    /// <summary>
    /// Returns to the gameplay screen, using the same reuse-or-load pattern as OnClick1.
    /// </summary>
    void OnClick2()
    {
        GameObject obj = GameObject.Find("GamePlayScreen");
        if(obj != null)
        {
            obj.GetComponent<GamePlayScreen>().Load();
            Unload();
        }
        else
        {
            Application.LoadLevelAdditive("GamePlayScreen");
            gameContext.SceneLoadComplete += Unload;
        }
    }
}
