/*
 * Shows the credits background and a single return button; Start builds them and fires
 * GameContext's scene-load event, while Load and Unload show or hide the screen by moving it. The
 * button or Escape returns to SettingScreen, either reusing one already in the scene or loading it
 * additively. In the additive case Unload is subscribed, so this screen hides once the new scene
 * reports that it has loaded.
 */
using UnityEngine;

public class CreditScreen : MonoBehaviour {
	private GameContext gameContext;
	
	private bool isView = false;
	
	private GameObject button1;
	private GameObject bgTexture;
	
	// Use this for initialization
	void Start () {
		
		gameContext = GameObject.Find ("GameContext").GetComponent<GameContext>();
		
		InitButton ();
		InitTexture ();
		
		// Lets a screen that loaded this one additively hide itself through its SceneLoadComplete
		// handler.
		gameContext.DoSceneLoadComplete ();
		
		isView = true;
		
		gameContext.isEscapeKeyDown = false;
	}
	
	
	private void InitButton() {
		
		button1 = new GameObject ("button1");
		button1.AddComponent<Button>();
		button1.GetComponent<Button>().Init("Texture/0510_btn1", "Texture/0510_btn1_on", gameContext.GetSetPoint(240f, 120f, 0.5f), this.gameObject, true);
		button1.GetComponent<Button>().OnClick += OnClick1;
		
	}
	
	private void ReleaseButton() {
		if (button1 != null) {
			button1.GetComponent<Button>().Release();
		}
	}
	
	private void InitTexture() {
		
		bgTexture = new GameObject("backGround");
		bgTexture.AddComponent<TextureController>();
		bgTexture.GetComponent<TextureController>().Init("Texture/0510_bg", gameContext.GetSetPoint(240f, 360f, -1f), this.gameObject);
		bgTexture.GetComponent<TextureController>().guiTexture.pixelInset =	gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
	}
	
	private void ReleaseTexture() {
		if (bgTexture != null) {
			bgTexture.GetComponent<TextureController> ().Release ();
		}
		
	}
	
	public void Load() {
		InitButton ();
		InitTexture ();
		
		transform.position = Vector3.zero;
		
		isView = true;
		gameContext.isEscapeKeyDown = false;
	}
	
	public void Unload() {
		ReleaseButton ();
		ReleaseTexture ();
		
		transform.position = new Vector3 (10f, 0f, 0f);
		
		// Unsubscribed here so that a later scene load does not call Unload again.
		gameContext.SceneLoadComplete -= Unload;
		
		isView = false;
	}
	
	
	// Update is called once per frame
	void Update () {
		if (!isView) return;
		
		if (Input.GetKeyUp (KeyCode.Escape) && !gameContext.isEscapeKeyDown) {
			gameContext.isEscapeKeyDown = true;
			OnClick1();
		}
	}
	
	private void OnClick1() {
		
		// With the debug flag on, leaving the credits also writes a game count of 3 and clears the
		// collection data.
		if (gameContext.isDebug) {
			gameContext.saveDataManager.SaveGameCount(3);
			
			gameContext.saveDataManager.ResetCollectionData();
			
		}
		
		GameObject settingScreen = GameObject.Find ("SettingScreen");
		if (settingScreen != null) {
			settingScreen.GetComponent<SettingScreen>().Load ();
			this.Unload ();
		} else {
				
			Application.LoadLevelAdditive ("SettingScreen");
			
			gameContext.SceneLoadComplete += Unload;
			
		}
	}
}
