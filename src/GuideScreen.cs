/*
 * Shows a guide screen made of four buttons and two textures, and switches to the game start
 * screen when the fourth button or the Escape key is released. Start builds the UI, asks any card
 * book, setting or game start screen that is already loaded to unload, then calls
 * gameContext.DoSceneLoadComplete. Load and Unload reuse the same instance: they rebuild or
 * release the UI and move the object between the origin and x = 10. The isView flag gates Update,
 * and gameContext.isEscapeKeyDown is shared between screens so that one Escape release causes only
 * one switch.
 */
using UnityEngine;
using System;

public class GuideScreen : MonoBehaviour {

    private const int MaxGameCount = 3;

    public int gameCount = MaxGameCount;
    private GameObject[] timeToggle = new GameObject[MaxGameCount];

    private DateTime countUpTime;

    private bool deleteIcon = true;

    private bool isMovingNext;

    private GameObject button1;
    private GameObject button2;
    private GameObject button3;
    private GameObject button4;

    private GameObject texture1;
    private GameObject texture2;

    private GameContext gameContext;

    private bool isView;

    /// <summary>
    /// gameContext is assigned first because InitButton and InitTexture read it to place their
    /// objects.
    /// </summary>
    void Start()
    {
        gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();

        InitButton();
        InitTexture();

        GameObject cardBookScreen = GameObject.Find ("CardBookScreen");
        if(cardBookScreen != null)
        {
            cardBookScreen.GetComponent<CardBookScreen>().UnLoad();
        }

        GameObject settingScreen = GameObject.Find ("SettingScreen");
        if(settingScreen != null)
        {
            settingScreen.GetComponent<SettingScreen>().Unload();
        }

        GameObject gameStartScreen = GameObject.Find ("GameStartScreen");
        if(gameStartScreen != null)
        {
            gameStartScreen.GetComponent<GameStartScreen>().Unload();
        }

        gameContext.DoSceneLoadComplete();
        isView = true;
        // Clearing the shared flag lets this screen handle the next Escape release, even if the
        // release that opened it had already set the flag.
        gameContext.isEscapeKeyDown = false;
    }

    /// <summary>
    /// Shows an instance that is already loaded. Buttons and textures are rebuilt because Unload
    /// releases them.
    /// </summary>
    public void Load()
    {
        InitButton();
        InitTexture();
        // Moves the object back to the origin from the x = 10 position where Unload leaves it.
        transform.position = Vector3.zero;
        isView = true;
        gameContext.isEscapeKeyDown = false;
    }

    public void Unload()
    {
        ReleaseButton();
        ReleaseTexture();
        // Buttons and textures are released even when the screen is already hidden; only the move
        // and the unsubscribe are skipped.
        if (!isView)
        {
            return;
        }
        transform.position = new Vector3(10, 0, 0);
        isView = false;
        // This stops a later SceneLoadComplete from calling Unload again after OnClick1 registered
        // it; removing a handler that was never added has no effect.
        gameContext.SceneLoadComplete -= Unload;
    }

    void Update()
    {
        if (!isView)
        {
            return;
        }
        if(deleteIcon)
        {
            deleteIcon = false;
        }
        if (Input.GetMouseButtonUp(0))
        {
        }
        
        // GetKeyUp is true only on the frame Escape is released, and setting the shared flag
        // afterwards keeps any other Update that checks it from acting on the same release.
        if(Input.GetKeyUp(KeyCode.Escape) && !gameContext.isEscapeKeyDown)
        {
            OnClick1();
            gameContext.isEscapeKeyDown = true;
        }
    }
    
    /// <summary>
    /// If the game start screen object already exists, it is shown and this screen is hidden at
    /// once. Otherwise its scene is loaded additively and Unload is deferred to gameContext's
    /// SceneLoadComplete event, so this screen stays until that event is raised.
    /// </summary>
    private void OnClick1()
    {

        GameObject gameStartScreen = GameObject.Find ("GameStartScreen");
        if(gameStartScreen != null)
        {
            gameStartScreen.GetComponent<GameStartScreen>().Load();
            Unload();
        } else {
            Application.LoadLevelAdditive ("GameStartScreen");
            gameContext.SceneLoadComplete += Unload;
        }
    }

    /// <summary>
    /// Each call creates new GameObjects, so calling it twice without ReleaseButton leaves the
    /// earlier set in place. Only button4 gets a separate pressed texture, a true last argument and
    /// an OnClick handler; the first three get no handler here.
    /// </summary>
    private void InitButton()
    {
        button1 = new GameObject("button1");
        button1.AddComponent<Button>();
        button1.GetComponent<Button>().Init("Texture/1000_btn1", "Texture/1000_btn1",gameContext.GetSetPoint(80,100,0.5f), gameObject, false);

        button2 = new GameObject("button2");
        button2.AddComponent<Button>();
        button2.GetComponent<Button>().Init("Texture/1000_btn2", "Texture/1000_btn2",gameContext.GetSetPoint(240,100,0.5f), gameObject, false);

        button3 = new GameObject("button3");
        button3.AddComponent<Button>();
        button3.GetComponent<Button>().Init("Texture/1000_btn3", "Texture/1000_btn3",gameContext.GetSetPoint(400,100,0.5f), gameObject, false);

        button4 = new GameObject("button4");
        button4.AddComponent<Button>();
        button4.GetComponent<Button>().Init("Texture/1200_btn1", "Texture/1200_btn1_on",gameContext.GetSetPoint(240, 120,0.8f), gameObject, true);
        button4.GetComponent<Button>().OnClick += OnClick1;
    }

    /// <summary>
    /// texture1's pixel inset is replaced by a rect resized from BaseWidth by BaseHeight; texture2
    /// keeps its colour, but its alpha is set to 0.4 so it is drawn translucent.
    /// </summary>
    private void InitTexture()
    {
        texture1 = new GameObject("texture1");
        texture1.AddComponent<TextureController>();
        texture1.GetComponent<TextureController>().Init("Texture/1200_bg", gameContext.GetSetPoint(240, 360,0.7f), gameObject);
        texture1.guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);

        texture2 = new GameObject("texture2");
        texture2.AddComponent<TextureController>();
        texture2.GetComponent<TextureController>().Init("Texture/background", gameContext.GetSetPoint(240, 360,0.6f), gameObject);
        texture2.guiTexture.color = new Color(
            texture2.guiTexture.color.r,
            texture2.guiTexture.color.g,
            texture2.guiTexture.color.b,
            0.4f);
    }

    /// <summary>
    /// Each null check skips a button that was never created; the fields keep their references
    /// after Release.
    /// </summary>
    private void ReleaseButton()
    {
        if(button1 != null)
        {
            button1.GetComponent<Button>().Release();
        }
        if (button2 != null)
        {
            button2.GetComponent<Button>().Release();
        }
        if (button3 != null)
        {
            button3.GetComponent<Button>().Release();
        }
        if (button4 != null)
        {
            button4.GetComponent<Button>().Release();
        }
    }

    private void ReleaseTexture()
    {
        if (texture1 != null)
        {
            texture1.GetComponent<TextureController>().Release();
        }
        if (texture2 != null)
        {
            texture2.GetComponent<TextureController>().Release();
        }
    }
}
