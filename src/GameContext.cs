/*
 * Holds the state every screen shares: scaling from the 480 by 720 base layout to the device, save
 * and play data, preloaded textures, the Escape latch and the quit dialog. Awake computes the
 * scale and offsets once and keeps the object across scene loads. Screens find it by the name
 * GameContext and call GetSetPoint and GetResizeRect to place their textures. They fire or
 * subscribe to SceneLoadComplete to hand over from one screen to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameContext : MonoBehaviour {
  [HideInInspector]
  public const int BaseWidth = 480;
  [HideInInspector]
  public const int BaseHeight = 720;

	public bool isDebug = false;

	public int ScreenWidth;
	public int ScreenHeight;

  [HideInInspector]
  public float OffsetX;
  [HideInInspector]
  public float OffsetY;
  [HideInInspector]
  public float DeviceScale;

	private float widthRate;
	private float heightRate;

  public PlayData playData;

  public SaveDataManager saveDataManager;

  public Dictionary<string, Texture2D> PreLoadTextures = new Dictionary<string, Texture2D>();

  public event Action SceneLoadComplete;

  public bool isOpenDialog = false;
  /// <summary>
  /// Latch that stops one Escape release from being handled by several screens; screens set it when
  /// they act on Escape and clear it on Load, and focus changes clear it too.
  /// </summary>
  public bool isEscapeKeyDown = false;

	public ClassDebug Debug;

	private GameObject bgTexture;
	private GameObject dialogTexture;
	private GameObject button1;
	private GameObject button2;

  void Awake () {
		UnityEngine.Debug.Log ("### AWAKE ISDEBUG ###" + isDebug);
		Debug = new ClassDebug (isDebug);

    this.ScreenWidth = Screen.width;
    this.ScreenHeight = Screen.height;

    Debug.Log ("screenWidth:" + ScreenWidth + "screenHeight:" + ScreenHeight);

		this.widthRate = this.ScreenWidth / (float)BaseWidth;
		this.heightRate = this.ScreenHeight / (float)BaseHeight;

		// The smaller ratio keeps the whole base layout on screen: on 1080 by 1920 the ratios are
		// 2.25 and 2.67, so DeviceScale is 2.25.
		this.DeviceScale = this.widthRate < this.heightRate ? this.widthRate : this.heightRate;

		Debug.Log ("w:" + widthRate + "h:" + heightRate + "s:" + DeviceScale);
    
    // Each offset is the leftover margin on one side as a fraction of the screen; for 1080 by
    // 1920, OffsetX is 0 and OffsetY is (1920 - 1620) / 2 / 1920 = 0.078.
    this.OffsetX = (this.ScreenWidth - BaseWidth * this.DeviceScale) / 2f / ScreenWidth;
    this.OffsetY = (this.ScreenHeight - BaseHeight * this.DeviceScale) / 2f / ScreenHeight;

		Debug.Log ("offsetX:" + OffsetX + "offsetY:" + OffsetY);

		DontDestroyOnLoad(GameObject.Find ("GameContext"));

    this.playData = new PlayData();
    this.saveDataManager = new SaveDataManager("testKey");

	}

  void Start() {
	}

	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
		}
	}

  void OnApplicationFocus(bool focusStatus)
  {
      this.isEscapeKeyDown = false;
      Debug.Log("@@@ pause resume @@@" + focusStatus);
  }

	/// <summary>
	/// Each part is created only if missing, so repeated calls add no duplicates. Parenting to this
	/// object keeps the dialog across scene loads, and z values of 0.95 to 0.97 draw it above
	/// screen textures.
	/// </summary>
	public void CreateDialog() {
		isOpenDialog = true;
		if (bgTexture == null) {
			bgTexture = new GameObject ("quitDialogBackGround");
			bgTexture.AddComponent<TextureController> ();
			bgTexture.GetComponent<TextureController>().Init ("Texture/background", this.GetSetPoint (240f, 360f, 0.95f), gameObject);
			bgTexture.GetComponent<TextureController>().guiTexture.pixelInset = GetResizeRect (BaseWidth, BaseHeight);
			bgTexture.GetComponent<TextureController>().guiTexture.color = new Color (0f, 0f, 0f, 0.1f);
			bgTexture.transform.parent = transform;
		}
		
		if (dialogTexture == null) {
			dialogTexture = new GameObject ("quitDialog");
			dialogTexture.AddComponent<TextureController> ();
			dialogTexture.GetComponent<TextureController>().Init ("Texture/quitDialog-2", this.GetSetPoint (240f, 360f, 0.96f), gameObject);
			dialogTexture.transform.parent = transform;
		}
		
		
		if (button1 == null) {
			button1 = new GameObject("quitButton1");
			button1.AddComponent<Button>();
			button1.GetComponent<Button>().Init("Texture/quitOK-2", "Texture/quitOKOn-2", GetSetPoint(135f, 330f, 0.97f), this.gameObject, true);
			button1.GetComponent<Button>().OnClick += () => {this.Finish();};
			button1.transform.parent = transform;
		}
		
		if (button2 == null) {	
			button2 = new GameObject("quitButton2");
			button2.AddComponent<Button>();
			button2.GetComponent<Button>().Init("Texture/quitCancel-2", "Texture/quitCancelOn-2", GetSetPoint(345f, 330f, 0.97f), this.gameObject, true);
			button2.GetComponent<Button>().OnClick += () => {this.CloseDialog();};
			button2.transform.parent = transform;
		}
	}
	
	/// <summary>
	/// Expects CreateDialog to have built all four parts. Destroy takes effect at the end of the
	/// frame, so moving the parts off screen first hides them at once; destroyed objects then
	/// compare equal to null, which lets CreateDialog rebuild them.
	/// </summary>
	public void CloseDialog() {
		
		Vector3 setPosition = new Vector3 (10f, 0f, 0f);
		
		bgTexture.transform.position = setPosition;
		dialogTexture.transform.position = setPosition;
		button1.transform.position = setPosition;
		button2.transform.position = setPosition;
		
		GameObject.Destroy (bgTexture);
		GameObject.Destroy (dialogTexture);
		GameObject.Destroy (button1);
		GameObject.Destroy (button2);
		
		isOpenDialog = false;
		
		Debug.Log ("@@@@@ CLOSE DIALOG @@@@@");
	}
	
	public void Finish() {
		Application.LoadLevelAdditive ("QuitScreen");
	}


  /// <summary>
  /// Turns base coordinates into fractions of the screen for GUITexture positions: on 1080 by 1920,
  /// (240, 360) becomes (0.5, 0.5).
  /// </summary>
  public Vector3 GetSetPoint(float x, float y, float z) {

    float newX = (x * this.DeviceScale / this.ScreenWidth) + this.OffsetX;
    float newY = (y * this.DeviceScale / this.ScreenHeight) + this.OffsetY;

    return new Vector3(newX, newY, z);
  }

  /// <summary>
  /// Pixel inset centred on the texture's position: 480 by 720 at scale 2.25 gives a rectangle that
  /// starts at (-540, -810) and measures 1080 by 1620.
  /// </summary>
  public Rect GetResizeRect(float width, float height) {

    return new Rect(-(width * this.DeviceScale / 2), -(height * this.DeviceScale / 2), width * this.DeviceScale, height * this.DeviceScale);
    }

  public void ResetCamera(Camera c) {

    c.transform.position = Vector3.zero;

    c.isOrthoGraphic = true;
    // Half of the 720 base height. Screens taller than 1.5 times their width get a larger size, so
    // 1080 by 1920 gives 360 times 1.185, about 427.
    c.orthographicSize = 360f;
    c.near = -1000f;
    c.far = 1000f;

    float r = (float)ScreenHeight / ScreenWidth;
    if (r>1.5f) {
      c.orthographicSize = c.orthographicSize * (r/1.5f);
    }
  }

  public void DoSceneLoadComplete() {
    if (this.SceneLoadComplete != null) {
      this.SceneLoadComplete();
    }
  }

  /// <summary>
  /// Returns null when no texture was preloaded under that path.
  /// </summary>
  public Texture2D GetPreloadTexture(string fileName) {

    if (PreLoadTextures.ContainsKey(fileName))
    {
      return PreLoadTextures[fileName];
    }
    else
    {
      return null;
    }

  }

	/// <summary>
	/// Logging wrapper that prints only when the debug flag given at construction is set; Awake
	/// passes in isDebug.
	/// </summary>
	public class ClassDebug {
		
		private bool isDebug;
		
		public ClassDebug(bool isDebug) {
			UnityEngine.Debug.Log("### ISDEBUG ###" + isDebug);
			this.isDebug = isDebug;
		}
		
		public void Log(string message) {
			if (this.isDebug) {
				UnityEngine.Debug.Log(message);
			}
			
		}
	}
}
