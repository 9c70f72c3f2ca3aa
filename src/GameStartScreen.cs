/*
 * Runs a title screen that hands out a limited number of plays, adds them back over time, and
 * switches to other screens, either reusing one already in the scene or loading it additively.
 * Start and Load build the buttons, background, play indicators and a countdown, while Unload
 * releases them and moves the screen aside. Each frame, Update checks the back key, refreshes the
 * indicators and countdown, forwards taps on ad icons, and treats a release in the upper screen
 * area as a request to play. When no plays remain, a coroutine builds a dialog whose downloaded
 * image opens a web link when tapped. OnClick1 and UpdateCountUpTime share the play count and next
 * refill time, which both read from and write to the save data manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml;

public class GameStartScreen : MonoBehaviour {
	/// <summary>
	/// Caps the stored plays and also sizes timeToggle, so there is one indicator per play.
	/// </summary>
	private const int MaxGameCount = 3;
	public int gameCount = MaxGameCount;
	private GameObject button1;
	private GameObject button2;
	private GameObject button3;
	private GameObject button4;
	private GameObject bgTexture;
	private GameObject[] timeToggle = new GameObject[MaxGameCount];
	/// <summary>
	/// Moment the next play is added. It is stored in save data as a string and read back with
	/// DateTime.Parse.
	/// </summary>
	private DateTime countUpTime;
	private GameObject Minutes;
	private GameObject Seconds;
	/// <summary>
	/// Set when a play is started and cleared by Unload; while set, UpdateCountUpTime does nothing,
	/// so the refill is not recomputed between the click and the screen switch.
	/// </summary>
	private bool isMovingNext = false;
	private GameContext gameContext;
	/// <summary>
	/// Four ad icon slots; a slot's index is the same index passed to bannerTest's GetIcon, Click,
	/// RemoveIcon and DoUpdateIcon.
	/// </summary>
	private GameObject[] AdIcon = new GameObject[4];
    private BannerTest bannerTest;
    private bool IsCloseGameOver = false;
    private bool isView = false;
	private bool isUpdateIcon = false;
	/// <summary>
	/// Remembers a press that began while gameContext had a dialog open, so IsHitBGTexture ignores
	/// the matching release.
	/// </summary>
	private bool isOpenDialog = false;

    private Sound sound;
	private TimeSpan showTime;
	
	// Use this for initialization
	void Start () {
		gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();
		bannerTest = GameObject.Find ("AdIcon").GetComponent<BannerTest> ();
		
		gameContext.Debug.Log ("##### OBJECT FIND END #####");
		
		InitButton ();
		
		gameContext.Debug.Log ("##### INITBUTTON END #####");
		
		InitTexture ();
		
		gameContext.Debug.Log ("##### INITTEXTURE END #####");
		
		InitTimeToggle ();
		
		gameContext.Debug.Log ("##### INITTIMETOGGLE END #####");
		
		InitTimeLabel ();
		
		gameContext.Debug.Log ("##### INITTIMELABBEL END #####");
		
		if (bannerTest != null) {
			gameContext.Debug.Log ("##### ACTION ADD GAME START #####");
			bannerTest.UpdateIcon += UpdateAdIcon;
		} else {
			gameContext.Debug.Log ("##### BANNER NULL !!!!! #####");
		}

		// An exception from InitAdIcon is logged and dropped, so the rest of Start still runs.
		try {
			InitAdIcon ();
			gameContext.Debug.Log ("##### INITADICON END #####");
		} catch (Exception e) {
			gameContext.Debug.Log ("##### INITADICON FAILED #####");
		}
		
		gameContext.Debug.Log ("##### GAMESTART END #####");
		
		GameObject cardBookScreen = GameObject.Find ("CardBookScreen");
		if (cardBookScreen != null) {
			cardBookScreen.GetComponent<CardBookScreen> ().UnLoad ();
		}

		GameObject settingScreen = GameObject.Find ("SettingScreen");
		if(settingScreen != null ){
			settingScreen.GetComponent<SettingScreen>().Unload();
		}
		isView = true;

		gameContext.isEscapeKeyDown = false;

		// Signals that the load finished; OnClick1, OnClick2 and OnClick4 attach this class's
		// Unload to the same event before an additive load.
		gameContext.DoSceneLoadComplete ();

		gameContext.Debug.Log("@@@@@@ UseMemory test" + GC.GetTotalMemory(false)/1024 ); 
		gameContext.Debug.Log("@@@@@@ UseMemory2 test" + Profiler.usedHeapSize/1048576u ); 
		gameContext.Debug.Log("@@@@@@ MaxMemory test" + SystemInfo.systemMemorySize ); 
		sound=GameObject.Find("Sound").GetComponent<Sound>();
		if(sound!=null){
			sound.SetBgm(Sound.BgmName.TITLE);
			sound.PlayBgm();
		}
	}
	
	public void Load () {
		InitButton ();
		InitTexture ();
		transform.position = Vector3.zero;
		// Count and refill time are read again from save data because a play may have been spent
		// since this screen was last shown.
		gameCount = gameContext.saveDataManager.LoadGameCount ();
		countUpTime = DateTime.Parse (gameContext.saveDataManager.LoadCountUpTime ());
		
		isView = true;

		// A dialog left open when this screen was left is closed, so the one built below replaces it.
		if (isViewGameOver) {
			DestroyGameOverObjects ();
		}
		isViewGameOver = false;
		// With plays left, this only shows an ad and stops; with none, it builds the game-over
		// dialog.
		StartCoroutine (CreateGameOverObject ());
		
		// Indicators and labels are rebuilt only if TimeRelease destroyed them during the last
		// Unload.
		if (timeToggle [0] == null) {
			InitTimeToggle ();
			
			gameContext.Debug.Log ("##### INITTIMETOGGLE END #####");
		}
		
		if (Minutes == null) {
			InitTimeLabel ();
			
			gameContext.Debug.Log ("##### INITTIMELABBEL END #####");
		}
		
		// Set so the next Update ignores an Escape release in that frame, such as the key that
		// left the previous screen; Update then clears the flag.
		gameContext.isEscapeKeyDown = true;
		gameContext.playData.isGamePlaying = false;

		bannerTest.UpdateIcon += UpdateAdIcon;
		try {
			InitAdIcon ();
			gameContext.Debug.Log ("##### INITADICON END #####");
		} catch (Exception e) {
			gameContext.Debug.Log ("##### INITADICON FAILED #####");
		}
	}
	
	public void Unload () {
		ReleaseButton ();
		ReleaseTexture ();
		// The screen is moved to x = 10 rather than destroyed, so Load can bring back the same
		// object and its state.
		transform.position = new Vector3 (10, 0, 0);
		
		isMovingNext = false;
		isView = false;

		bannerTest.UpdateIcon -= UpdateAdIcon;
		gameContext.Debug.Log ("##### ACTION REMOVE GAME START #####");
		for (int i = 0; i < AdIcon.Length; i++) {
			if (AdIcon [i] != null) {
				GameObject.Destroy(AdIcon [i]);
				AdIcon [i] = null;
			}
		}
		
		// Detaches this handler so a later additive load does not run Unload again; in C#,
		// removing a handler that is not attached changes nothing.
		gameContext.SceneLoadComplete -= Unload;
		
		TimeRelease ();
	}
	
	private void TimeRelease() {
		// Minutes serves as the marker for both labels, since InitTimeLabel creates Seconds along
		// with it.
		if (Minutes != null) {
			Minutes.GetComponent<NumberLabel> ().Release ();
			Seconds.GetComponent<NumberLabel> ().Release ();
		}
		if (timeToggle [0] != null) {
			for (int i = 0; i < timeToggle.Length; i++) {
				GameObject.Destroy (timeToggle [i]);
				timeToggle [i] = null;
			}
			
		}
	}

	// Update is called once per frame
	void Update () {
		// While the screen is unloaded, Update does no input, countdown or ad work.
		if(!isView) return ;
		// The back key shows an ad only outside the Windows editor and only when the flag set by
		// Load or cleared by OnApplicationFocus allows it.
		if(Input.GetKeyUp(KeyCode.Escape) && !gameContext.isEscapeKeyDown && Application.platform != RuntimePlatform.WindowsEditor) {
			bannerTest.ShowIMobileAdBackKey ();
		}
		if(gameContext.isEscapeKeyDown) {
			gameContext.isEscapeKeyDown = false;
		}
		
		if (timeToggle[0] != null) {
			UpdateTimeToggle();
		}
		
		if (Minutes != null) {
			UpdateCountUpTime();
		}
		
		if (isUpdateIcon == true) {
			isUpdateIcon = false;
		}

		// タップ広告の更新 2
		CheckAdIcon ();
		
		// A qualifying tap starts a play unless gameContext reports an open dialog.
		if(IsHitBGTexture ()){
			if(gameContext.isOpenDialog) return ;
			OnClick1 ();
			return ;
		}
	}
	
	void OnApplicationFocus(bool focusStatus) {
		// After focus returns, the next Escape release is handled normally.
		gameContext.isEscapeKeyDown = false;
	}
	
	void OnDestroy() {
	}
	
	private void RemoveIcon() {
		// Slots 0 to 3 match the AdIcon indices.
		bannerTest.RemoveIcon (0);
		bannerTest.RemoveIcon (1);
		bannerTest.RemoveIcon (2);
		bannerTest.RemoveIcon (3);
		bannerTest.RemoveAllIcon ();
		isUpdateIcon = false;
	}
	
	private void OnClick1 () {
		RemoveIcon ();
		// Example: with 3 plays, the countdown is idle and countUpTime is in the past, so spending
		// one saves now + AddTime as the next refill. With a countdown already running, the saved
		// refill time is kept.
		if (gameCount > 0) {
			isMovingNext = true;
			gameCount--;
			gameContext.saveDataManager.SaveGameCount (gameCount);
			gameContext.Debug.Log("### SaveGameCount ###" + gameCount);
			UnityEngine.Debug.Log("### SaveGameCount ###" + gameCount);
			if ((countUpTime - DateTime.Now) <= TimeSpan.Zero) {
				gameContext.saveDataManager.SaveCountUpTime ((DateTime.Now + gameContext.saveDataManager.AddTime).ToString ());
				gameContext.Debug.Log("### SaveCountUpTime ###");
			}
			
			// An existing play screen is reused and this one unloads at once; otherwise the scene
			// loads additively and Unload waits for SceneLoadComplete.
			GameObject gamePlayScreen = GameObject.Find ("GamePlayScreen");
			if (gamePlayScreen != null) {
				gamePlayScreen.GetComponent<GamePlayScreen> ().Load ();
				gamePlayScreen.GetComponent<GamePlayScreen> ().InitValues ();
				gamePlayScreen.GetComponent<GamePlayScreen> ().GetCardListClear ();
				
				Unload ();
			} else {
				// Unload is deferred so this screen stays until the new scene reports it has
				// loaded.
				Application.LoadLevelAdditive ("GamePlayScreen");
				
				gameContext.SceneLoadComplete += Unload;
			}
		} else {
			// With no plays left, the click opens the game-over dialog instead, once.
			if(!isViewGameOver) {
				gameContext.Debug.Log("### CreateGameOverObjects ###");
				StartCoroutine(CreateGameOverObject());
			}
		}
		
		GameObject cardBookScreen = GameObject.Find ("CardBookScreen");
		if (cardBookScreen != null) {
			cardBookScreen.GetComponent<CardBookScreen> ().UnLoad ();
		}
	}
	
	private void OnClick2 () {
		RemoveIcon ();
		GameObject settingScreen = GameObject.Find ("SettingScreen");
		if (settingScreen != null) {
			settingScreen.GetComponent<SettingScreen> ().Load ();
			
			Unload ();
			gameContext.Debug.Log ("@@@ setting 2 @@@");
		} else {
			Application.LoadLevelAdditive ("SettingScreen");
			
			gameContext.SceneLoadComplete += Unload;
			gameContext.Debug.Log ("@@@ setting 1 @@@");
		}
	}
	
	private void OnClick3 () {
		GameObject adIcon = GameObject.Find("AdIcon");
		// Unlike the other buttons, this one leaves the ad icons and this screen in place.
		adIcon.GetComponent<BannerTest>().ShowRanking();
	}
	
	private void OnClick4 () {
		RemoveIcon ();

		GameObject cardBookScreen = GameObject.Find ("CardBookScreen");
		if (cardBookScreen != null) {
			cardBookScreen.GetComponent<CardBookScreen> ().Load ();
			Unload ();
		} else {
			Application.LoadLevelAdditive ("CardBookScreen");
			
			gameContext.SceneLoadComplete += Unload;
		}
	}

	
	private void InitTimeToggle () {
		for (int i = 0; i < timeToggle.Length; i++) {
			// Indicators sit at x = 15, 40 and 65 for i = 0, 1, 2. They are parented to this
			// screen so they move with it when Unload shifts it.
			timeToggle [i] = new GameObject ("timeToggle" + i);
			timeToggle [i].AddComponent<ToggleTexture> ();
			timeToggle [i].GetComponent<ToggleTexture> ().Init ("Texture/1000_life1_", "Texture/1000_life2_",
			                                                    gameContext.GetSetPoint (15 + (i * 25), 702, 0.5f), gameObject);
			timeToggle [i].transform.parent = transform;
		}
	}
	
	private void InitTimeLabel () {
		// Count and refill time are loaded here as well, so Start has them before the first
		// countdown update.
		gameCount = gameContext.saveDataManager.LoadGameCount ();
		countUpTime = DateTime.Parse (gameContext.saveDataManager.LoadCountUpTime ());
		
		// Two-digit zero-padded labels, minutes at x 113 and seconds at x 140.
		Minutes = NumberLabelFactory.Create (gameContext.GetSetPoint (113, 700, 0.5f), 2, NumberLabelFactory.ReadNumberTexturesForPath ("Texture/Number/time/"));
		Minutes.GetComponent<NumberLabel> ().SetParams (113, 705, 8, 12.5f, 0.5f);
		Minutes.GetComponent<NumberLabel>().IsZeroPadding = true;
		Minutes.GetComponent<NumberLabel> ().range = 2;	
		Minutes.GetComponent<NumberLabel> ().Value = 00;
		Minutes.transform.parent = transform;
		
		Seconds = NumberLabelFactory.Create (gameContext.GetSetPoint (140, 700, 0.5f), 2, NumberLabelFactory.ReadNumberTexturesForPath ("Texture/Number/time/"));
		Seconds.GetComponent<NumberLabel> ().SetParams (140, 705, 8, 12.5f, 0.5f);
		Seconds.GetComponent<NumberLabel>().IsZeroPadding = true;
		Seconds.GetComponent<NumberLabel> ().range = 2;	
		Seconds.GetComponent<NumberLabel> ().Value = 00;
		Seconds.transform.parent = transform;
	}
	
	
	private void UpdateTimeToggle () {
		// Indicator i-1 is on when i <= gameCount; with gameCount = 2, the first two are lit and
		// the third is off.
		for (int i = 1; i <= timeToggle.Length; i++) {
			if (i <= gameCount) {
				timeToggle [i - 1].GetComponent<ToggleTexture> ().isOn = true;
			} else {
				timeToggle [i - 1].GetComponent<ToggleTexture> ().isOn = false;
			}
		}
	}	
	
	private void InitAdIcon () {
		// In the Windows editor, no icons are placed.
		if (Application.platform != RuntimePlatform.WindowsEditor) {
			gameContext.Debug.Log ("##### UPDATE BANNER SECOND #####");
			// Old icons are destroyed first, so repeated calls do not leave stray objects.
			for (int i = 0; i < AdIcon.Length; i++) {
				if (AdIcon [i] != null) {
					GameObject.Destroy (AdIcon [i]);
					AdIcon [i] = null;
				}
			}
			
			// Slots are placed at x 60, 420, 300 and 180, so slot order is not left-to-right
			// order. A null from GetIcon leaves that slot empty.
			AdIcon [0] = bannerTest.GetIcon (0);
			if(AdIcon [0] != null) {
			AdIcon [0].transform.position = gameContext.GetSetPoint (60, 215, 0.5f);
			AdIcon [0].transform.parent = transform;
			}
			
			AdIcon [1] = bannerTest.GetIcon (1);
			if(AdIcon [1] != null) {
			AdIcon [1].transform.position = gameContext.GetSetPoint (420, 215, 0.5f);
			AdIcon [1].transform.parent = transform;
			}
			
			AdIcon [2] = bannerTest.GetIcon (2);
			if(AdIcon [2] != null) {
			AdIcon [2].transform.position = gameContext.GetSetPoint (300, 215, 0.5f);
			AdIcon [2].transform.parent = transform;
			}
			
			AdIcon [3] = bannerTest.GetIcon (3);
			if(AdIcon [3] != null) {
			AdIcon [3].transform.position = gameContext.GetSetPoint (180, 215, 0.5f);
			AdIcon [3].transform.parent = transform;
			}
		}
	}
	
	private void CheckAdIcon () {
		// Ad icon taps are ignored while the game-over dialog is shown.
		if(isViewGameOver) return ;
		for (int i = 0; i < AdIcon.Length; i++) {
			if (AdIcon [i] != null && bannerTest.IsHit (AdIcon [i])) {
				bannerTest.Click (i);
			}
		}
	}
	
	/// <summary>
	/// Handler for bannerTest.UpdateIcon. When every slot holds an icon, each is refreshed in
	/// place. Otherwise the slots before the first empty one are refreshed and then all four are
	/// rebuilt by InitAdIcon.
	/// </summary>
	private void UpdateAdIcon () {
		if (AdIcon [0] != null) {
			bool IsNotNull = true;
			for (int i = 0; i < AdIcon.Length; i++) {
				if (AdIcon [i] != null) {
					// 更新
					bannerTest.DoUpdateIcon (AdIcon [i], i);
				} else {
					IsNotNull = false;
					break;
				}
			}
			if(IsNotNull == false) {
				InitAdIcon();
			}
		} else {
			InitAdIcon();
		}
	}
	
	private bool IsHitBGTexture () {
		if(isViewGameOver) return false ;

		// A press during an open dialog marks its release to be skipped, even if the dialog closes
		// before the release.
		if(Input.GetMouseButtonDown(0) && gameContext.isOpenDialog) isOpenDialog = true ;

		if (Input.GetMouseButtonUp (0)) {
			if(isOpenDialog) {
				isOpenDialog = false;
				return false;
			}
			// Input.mousePosition.y counts from the bottom, so only releases in the upper two
			// thirds count; at a height of 720, y must exceed 240.
			if(Input.mousePosition.y > Screen.height/3){
				return true;
			}
		}		
		return false;
	}
	
	
	private void UpdateCountUpTime () {
		// Paused between starting a play and Unload.
		if (isMovingNext) return ;
		
		// At the cap, countUpTime is pinned to now, so the next spent play sees it as past and
		// OnClick1 starts a fresh countdown.
		if (gameCount >= MaxGameCount) {
			countUpTime = DateTime.Now;
			
			Minutes.GetComponent<NumberLabel> ().Value = 00;
			Seconds.GetComponent<NumberLabel> ().Value = 00;
			return ;
		}
		
		showTime = countUpTime - DateTime.Now;
		
		// Only the minutes and seconds parts are shown.
		if (showTime > TimeSpan.Zero) {
			Minutes.GetComponent<NumberLabel> ().Value = showTime.Minutes;
			Seconds.GetComponent<NumberLabel> ().Value = showTime.Seconds;
		} else {
			// Refill time reached: one play is added. The overdue amount minus AddTime is left,
			// and each further whole AddTime of overdue time adds one more play.
			gameCount++;
			showTime = showTime.Duration ();
			UnityEngine.Debug.Log ("### showTimeStart 1 ### " + showTime.Minutes + ":" + showTime.Seconds);
			showTime -= gameContext.saveDataManager.AddTime;
			UnityEngine.Debug.Log ("### showTimeStart 2 ### " + showTime.Minutes + ":" + showTime.Seconds);
			if (gameCount < MaxGameCount) {
				// Example with AddTime 10 min, 0 plays and refill due 3 min ago: count becomes 1
				// and 3 - 10 = -7. The loop then shows 07:00 and saves now + 7 min. Due 25 min ago
				// instead: 1 play and 15 left, then 2 plays and 5 left, then 3 plays and -5, and
				// the cap stops the loop with 00:00.
				for (; ; ) {
					if (gameCount >= MaxGameCount) {
						if (gameCount > MaxGameCount) {
							gameCount = MaxGameCount;
						}
						gameContext.Debug.Log ("### GameCountMax 2 ###");
						Minutes.GetComponent<NumberLabel> ().Value = 00;
						Seconds.GetComponent<NumberLabel> ().Value = 00;
						break;
					} else if (showTime < TimeSpan.Zero) {
						showTime = showTime.Duration ();
						UnityEngine.Debug.Log ("### showTimeUp ### " + showTime.Minutes + ":" + showTime.Seconds);
						Minutes.GetComponent<NumberLabel> ().Value = showTime.Minutes;
						Seconds.GetComponent<NumberLabel> ().Value = showTime.Seconds;
						break;
					} else {
						showTime -= gameContext.saveDataManager.AddTime;
						UnityEngine.Debug.Log ("### GameCount++ ###" + showTime.Minutes + ":" + showTime.Seconds);
						gameCount++;
					}
				}
				gameContext.saveDataManager.SaveGameCount (gameCount);
				if(gameCount < MaxGameCount) {
					gameContext.saveDataManager.SaveCountUpTime ((DateTime.Now + showTime).ToString());
				}
				countUpTime = DateTime.Parse (gameContext.saveDataManager.LoadCountUpTime ());
				UnityEngine.Debug.Log ("### Update CountUpTime ###");
			} else {
				// The first refill alone reached the cap, so the labels simply show zero.
				UnityEngine.Debug.Log ("### GameCountMax 1 ###");
				Minutes.GetComponent<NumberLabel> ().Value = 00;
				Seconds.GetComponent<NumberLabel> ().Value = 00;
			}
		}
	}
	
	private void UpdateGameoverTexture () {
		if (!isViewGameOver && gameCount <=0 && !IsCloseGameOver) {
			gameContext.Debug.Log("### CreateGameOverObjects at Update ###");
			StartCoroutine(CreateGameOverObject());
			OnDestroy();
		}
	}
	
	/// <summary>
	/// These objects exist only while the game-over dialog is open.
	/// </summary>
	private GameObject gameOverTexture;
	private GameObject gameOverDialog;
	private GameObject gameOverButton;
	private GameObject gameOverText;
	private string imageUrl;
	private string linkUrl;
	private string tid;
	/// <summary>
	/// While true, the dialog is not built again, and ad icon taps and background taps are ignored.
	/// </summary>
	private bool isViewGameOver = false;
	
	private IEnumerator CreateGameOverObject () {
		if (!isViewGameOver) {
			if(gameCount > 0) {
				bannerTest.ShowIMobileAd();
				yield break;
			}
			// Flags are set before the first yield, so a second start during the download returns
			// at once.
			isViewGameOver = true;
			IsCloseGameOver = false;
			gameContext.Debug.Log("###  StartDownloadImage ###");
			RemoveIcon();
			gameOverDialog = new GameObject("texture2");
			gameOverDialog.AddComponent<TextureController>();
			gameOverDialog.GetComponent<TextureController>().Init("Texture/adDialog", gameContext.GetSetPoint(240f, 360f, 0.6f), gameObject);
			
			
			gameOverButton = new GameObject ("gameOverButton");
			gameOverButton.AddComponent<Button> ();
			gameOverButton.GetComponent<Button> ().Init ("Texture/1200_btn1", 
			                                         "Texture/1200_btn1_on",
			                                          gameContext.GetSetPoint (240, 150, 0.8f), gameObject, false);
			// The close button is the only path shown that removes the dialog.
			gameOverButton.GetComponent<Button> ().OnClick += () => {
				DestroyGameOverObjects();			
			};
			
			
			if(gameCount > 0) {
				gameOverText = new GameObject("gameOverText");
				gameOverText.AddComponent<TextureController>();
				gameOverText.GetComponent<TextureController>().Init("Texture/adText1", gameContext.GetSetPoint(240f, 620f, 0.8f), gameObject);
			} else {
				gameOverText = new GameObject("gameOverText");
				gameOverText.AddComponent<TextureController>();
				gameOverText.GetComponent<TextureController>().Init("Texture/adText2", gameContext.GetSetPoint(240f, 620f, 0.8f), gameObject);
			}
			
			// Asks the ad server for the dialog's image and link.
			WWW www = new WWW("http://adserver.example/api/getadsinfo?apid=12&imgtype=2");
			yield return www;
			gameContext.Debug.Log("###  FinishDownloadImage ###");
			UnityEngine.Debug.Log("##### WWW" + www.text);
			// The response is read as XML; only the text of the imgurl and lnkurl elements is
			// kept, and if an element appears more than once the last one wins. A failed request
			// gives empty text, which is not read.
			if(!string.IsNullOrEmpty(www.text)) {
				using(MemoryStream ms = new MemoryStream(www.bytes))
				{
					XmlReader reader=XmlReader.Create(ms);
					
					while(reader.Read())
					{
						if(reader.NodeType == XmlNodeType.Element)
						{
							if(reader.Name == "imgurl")
							{
								imageUrl = reader.ReadString();
							}
							else if(reader.Name == "lnkurl")
							{
								linkUrl = reader.ReadString();
							}
						}
					}
				}
			}
			UnityEngine.Debug.Log("##### imageUrl ##### " + imageUrl);
			UnityEngine.Debug.Log("##### linkUrl ###### " + linkUrl);
			// Nothing more is built unless an imgurl element was found.
			if(imageUrl != null) {
				WWW imageWWW = new WWW(imageUrl);
				yield return imageWWW;
				// The screen or dialog may have closed during the download; in that case the image
				// is not shown.
				if (isView && isViewGameOver && imageWWW.texture != null) {
					UnityEngine.Debug.Log("##### wwwImage #####" + imageWWW.texture.width + ":" + imageWWW.texture.height);
					// An existing texture object is reused rather than created again.
					if(gameOverTexture == null) {
						gameOverTexture = new GameObject ("texture1");
						gameOverTexture.AddComponent<TextureController> (); 
					}
					gameOverTexture.GetComponent<TextureController>().Init(imageWWW.texture, gameContext.GetSetPoint(240f, 390f, 0.7f), gameObject);
					gameOverTexture.guiTexture.pixelInset = gameContext.GetResizeRect(400f, 291f);
					
					gameOverTexture.GetComponent<TextureController>().TouchDown += TouchGameOverTexture;
				}
			}
			
			gameContext.Debug.Log("###  FinishedCreateObjects ###");
		}
	}
	
	private void TouchGameOverTexture () {
		// Only absolute http or https links are opened.
		if (!IsWebLink (linkUrl)) {
			return;
		}
		if (Application.platform != RuntimePlatform.WindowsEditor) {
			// Opens the link with an Android VIEW intent, built from Uri.parse, through the
			// current Unity activity; each using block releases its Java reference.
			using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject objActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
			using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW")) {
				intent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", linkUrl));
				objActivity.Call("startActivity", intent);
			}
		}
	}
	
	private static bool IsWebLink (string url) {
		Uri link;
		// Null, relative or malformed strings fail TryCreate and give false.
		if (!Uri.TryCreate (url, UriKind.Absolute, out link)) {
			return false;
		}
		return link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps;
	}
	
	private void DestroyGameOverObjects () {
		gameContext.Debug.Log ("####### DestroyGameOverObjects #######");
		IsCloseGameOver = true;
		// Clearing this allows ad icon and background taps again; the URLs are cleared so a later
		// dialog does not reuse them.
		isViewGameOver = false;
		imageUrl = null;
		linkUrl = null;
		if (gameOverTexture != null) {
			GameObject.Destroy (gameOverTexture);
			gameOverTexture = null;
		}
		GameObject.Destroy (gameOverDialog);
		GameObject.Destroy (gameOverButton);
		GameObject.Destroy (gameOverText);
		isUpdateIcon = true;
	}
	
	private void InitButton () {

		// Each object is created only when missing, so repeated Load calls neither duplicate
		// buttons nor add click handlers twice.
		if (button1 == null) {
			button1 = new GameObject ("button1");
			button1.AddComponent<Button> ();
			// button1 gets no click handler; starting a play goes through IsHitBGTexture instead.
			button1.GetComponent<Button> ().Init ("Texture/1000_tap", "Texture/1000_tap",
			                                      gameContext.GetSetPoint (240, 300, 0.5f), gameObject, false);
		}
		
		if (button2 == null) {
			button2 = new GameObject ("button2");
			button2.AddComponent<Button> ();
			button2.GetComponent<Button> ().Init ("Texture/1000_btn1", "Texture/1000_btn1_on",
			                                      gameContext.GetSetPoint (80, 110, 0.5f), gameObject, false);
			button2.GetComponent<Button> ().OnClick += OnClick2;
		}
		
		if (button3 == null) {
			button3 = new GameObject ("button3");
			button3.AddComponent<Button> ();
			button3.GetComponent<Button> ().Init ("Texture/1000_btn2", "Texture/1000_btn2_on",
			                                      gameContext.GetSetPoint (240, 110, 0.5f), gameObject, false);
			button3.GetComponent<Button> ().OnClick += OnClick3;
		}
		
		if (button4 == null) {
			button4 = new GameObject ("button4");
			button4.AddComponent<Button> ();
			button4.GetComponent<Button> ().Init ("Texture/1000_btn3", "Texture/1000_btn3_on",
			                                      gameContext.GetSetPoint (400, 110, 0.5f), gameObject, false);
			button4.GetComponent<Button> ().OnClick += OnClick4;
		}
	}
	
	private void InitTexture () {
		if (bgTexture == null) {
			bgTexture = new GameObject ("backGround");
			bgTexture.AddComponent<TextureController> ();
			bgTexture.GetComponent<TextureController> ().Init ("Texture/1000_bg", gameContext.GetSetPoint (240, 360, -1f), gameObject);
			// Stretches the background to GameContext.BaseWidth by BaseHeight through
			// GetResizeRect.
			bgTexture.GetComponent<TextureController> ().guiTexture.pixelInset = gameContext.GetResizeRect (GameContext.BaseWidth, GameContext.BaseHeight);
		}
	}
	
	private void ReleaseButton () {
		
		if (button1 != null) {
			// The GameObjects and references are kept, so InitButton in Load finds them and does
			// not create them again.
			button1.GetComponent<Button> ().Release ();
		}
		
		if (button2 != null) {
			button2.GetComponent<Button> ().Release ();
		}
		
		if (button3 != null) {
			button3.GetComponent<Button> ().Release ();
		}
		
		if (button4 != null) {
			button4.GetComponent<Button> ().Release ();
		}
	}
	
	private void ReleaseTexture () {
		
		if (bgTexture != null) {
			// As with the buttons, the reference is kept, so InitTexture skips re-creation.
			bgTexture.GetComponent<TextureController> ().Release ();
		}
	}
	
}
