/*
 * Runs the settings screen. It mirrors the saved vibration, sound and guide flags, builds eight
 * GUI buttons and a background parented to its own object, shows two ad icons taken from the
 * shared BannerTest component, and hands control to the credit, start or play screen. Start does
 * the one-time setup; after that, Load and Unload show and hide the same object by rebuilding or
 * releasing its controls and moving it between the origin and an x of 10. If a target screen
 * already exists it is loaded directly and this one unloads at once; otherwise its scene is loaded
 * additively and Unload waits on the context's SceneLoadComplete event, then removes itself from
 * it.
 */
using UnityEngine;

/// <summary>
/// Unity adds a GameContext to this object when the component is attached, yet Start uses the one
/// on the object named GameContext.
/// </summary>
[RequireComponent(typeof(GameContext))]
public class SettingScreen : MonoBehaviour
{
	/// <summary>
	/// These three flags mirror the saved settings; each toggle handler flips its flag and then
	/// saves it.
	/// </summary>
	private bool isVibrationOn;

	private bool isSoundOn;

	private bool isGuideOn;

	private BannerTest bannerTest;

	private GameContext gameContext;

	/// <summary>
	/// Gates Update: true from Start or Load until Unload, so a hidden screen ignores Escape and
	/// icon taps.
	/// </summary>
	private bool isView;

	private bool isUpdateIcon;

	private GameObject button1;

	private GameObject button2;

	private GameObject button3;

	private GameObject button4;

	private GameObject button5;

	private GameObject button6;

	private GameObject button7;

	private GameObject button8;

	private GameObject bgTexture;

	/// <summary>
	/// Two ad icon slots; the slot index is the index passed to BannerTest's GetIcon, Click and
	/// DoUpdateIcon.
	/// </summary>
	private GameObject[] AdIcon = new GameObject[2];

	private AndroidJavaObject appC;

	private void Start()
	{
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		this.bannerTest = GameObject.Find("AdIcon").GetComponent<BannerTest>();
		this.gameContext.Debug.Log("### StartSettingScene ###");
		// Flags must load before InitButton, because the toggle buttons take their starting state
		// from them.
		this.LoadSettingFlags();
		this.gameContext.Debug.Log("### SettingLoaded ###");
		this.InitButton();
		this.InitTexture();
		// Subscribed before InitAdIcon so that later icon refreshes reach this screen; Unload
		// removes the handler and Load adds it back.
		this.bannerTest.UpdateIcon += this.UpdateAdIcon;
		this.InitAdIcon();
		this.gameContext.Debug.Log("##### ACTION ADD SETTING #####");
		// The Android-only calls run on every platform except the Windows editor.
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			AndroidJavaObject activity = GameObject.Find("AdIcon").GetComponent<BannerTest>().GetActivity();
			this.appC = new AndroidJavaObject("jp.co.cayto.appc.sdk.android.AppC", activity);
			this.gameContext.Debug.Log("##### APPC CREATED #####");
		}
		// Reports the finished load to the context; screens that opened this one additively wait
		// on its SceneLoadComplete event before unloading.
		this.gameContext.DoSceneLoadComplete();
		this.isView = true;
		// Clears the shared Escape flag so that the next Escape release is handled by this screen.
		this.gameContext.isEscapeKeyDown = false;
		this.gameContext.Debug.Log("### appC Created ###");
	}

	/// <summary>
	/// Reshows an already loaded screen. Release destroyed the controls, and Unity's == reports
	/// destroyed objects as null, so InitButton and InitTexture build fresh ones.
	/// </summary>
	public void Load()
	{
		this.InitButton();
		this.InitTexture();
		base.transform.position = Vector3.zero;
		this.bannerTest.UpdateIcon += this.UpdateAdIcon;
		this.InitAdIcon();
		this.isView = true;
		this.gameContext.isEscapeKeyDown = false;
	}

	public void Unload()
	{
		this.ReleaseButton();
		this.ReleaseTexture();
		// Parks the root, together with every control and icon parented to it, to the right of the
		// visible area until Load resets it to zero.
		base.transform.position = new Vector3(10f, 0f, 0f);
		// Stops icon refresh callbacks while the screen is hidden.
		this.bannerTest.UpdateIcon -= this.UpdateAdIcon;
		this.gameContext.Debug.Log("##### ACTION REMOVE SETTING#####");
		this.bannerTest.UpdateIcon -= this.UpdateAdIcon;
		// Icons are destroyed rather than moved; Load fetches new ones through InitAdIcon.
		for (int i = 0; i < this.AdIcon.Length; i++)
		{
			UnityEngine.Object.Destroy(this.AdIcon[i]);
			this.AdIcon[i] = null;
		}
		this.isView = false;
		// Makes Unload fire once per screen change; removing a handler that is not subscribed does
		// nothing in C#.
		this.gameContext.SceneLoadComplete -= this.Unload;
	}

	private void Update()
	{
		if (!this.isView)
		{
			return;
		}
		if (this.isUpdateIcon)
		{
			this.isUpdateIcon = false;
		}
		// Polls ad icon hits every visible frame.
		this.CheckAdIcon();
		// Escape acts as the back button; the flag shared through the context keeps another screen
		// from handling the same release.
		if (Input.GetKeyUp(KeyCode.Escape) && !this.gameContext.isEscapeKeyDown)
		{
			this.gameContext.isEscapeKeyDown = true;
			this.OnClick8();
		}
	}

	/// <summary>
	/// In the Windows editor this fetches nothing, so both slots stay null there.
	/// </summary>
	private void InitAdIcon()
	{
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			// Existing icons are destroyed first, so repeated calls never leave duplicate icons
			// behind.
			for (int i = 0; i < this.AdIcon.Length; i++)
			{
				if (this.AdIcon[i] != null)
				{
					UnityEngine.Object.Destroy(this.AdIcon[i]);
					this.AdIcon[i] = null;
				}
			}
			// GetIcon may return null, which leaves that slot empty; present icons are placed at
			// (60, 215) and (420, 215) and parented so they move with the screen.
			this.AdIcon[0] = this.bannerTest.GetIcon(0);
			if (this.AdIcon[0] != null)
			{
				this.AdIcon[0].transform.position = this.gameContext.GetSetPoint(60f, 215f, 0.5f);
				this.AdIcon[0].transform.parent = base.transform;
			}
			this.AdIcon[1] = this.bannerTest.GetIcon(1);
			if (this.AdIcon[1] != null)
			{
				this.AdIcon[1].transform.position = this.gameContext.GetSetPoint(420f, 215f, 0.5f);
				this.AdIcon[1].transform.parent = base.transform;
			}
		}
	}

	private void CheckAdIcon()
	{
		for (int i = 0; i < this.AdIcon.Length; i++)
		{
			// Null slots are passed straight to IsHit; when a hit is found, the slot index picks
			// the ad that Click opens.
			if (this.bannerTest.IsHit(this.AdIcon[i]))
			{
				this.bannerTest.Click(i);
			}
		}
	}

	/// <summary>
	/// Handles BannerTest.UpdateIcon. If slot 0 is empty, everything is rebuilt; otherwise slots
	/// are refreshed in order until the first empty one. Example: slot 0 present and slot 1 null
	/// refreshes slot 0, then InitAdIcon destroys it and fetches both again.
	/// </summary>
	private void UpdateAdIcon()
	{
		if (this.AdIcon[0] != null)
		{
			bool allIconsExist = true;
			for (int i = 0; i < this.AdIcon.Length; i++)
			{
				if (this.AdIcon[i] != null)
				{
					this.bannerTest.DoUpdateIcon(this.AdIcon[i], i);
				}
				else
				{
					allIconsExist = false;
					break;
				}
			}
			if (!allIconsExist)
			{
				this.InitAdIcon();
			}
		}
		else
		{
			this.InitAdIcon();
		}
	}

	private void OnClick1()
	{
		this.gameContext.Debug.Log("GotoLINEOsusume");
		Line.PostMessage();
	}

	private void OnClick2()
	{
		this.gameContext.Debug.Log("SwitchVibrationOnOff");
		// Saving before reading back means the phone vibrates once when vibration is switched on
		// and stays still when it is switched off.
		this.isVibrationOn = !this.isVibrationOn;
		this.gameContext.saveDataManager.SaveVibratorSetting(this.isVibrationOn);
		if (this.gameContext.saveDataManager.LoadVibratorSetting())
		{
			Handheld.Vibrate();
		}
	}

	private void OnClick3()
	{
		this.gameContext.Debug.Log("SwitchGuidOnOff");
		this.isGuideOn = !this.isGuideOn;
		this.gameContext.saveDataManager.SaveNavigatorSetting(this.isGuideOn);
	}

	private void OnClick4()
	{
		this.gameContext.Debug.Log("SwitchSoundOnOff");
		// The save must come before PlayBgm, because PlayBgm reads the saved sound setting and
		// returns early when it is off.
		this.isSoundOn = !this.isSoundOn;
		this.gameContext.saveDataManager.SaveSoundSetting(this.isSoundOn);
		Sound sound = GameObject.Find("Sound").GetComponent<Sound>();
		if (sound != null)
		{
			if (this.isSoundOn)
			{
				sound.PlayBgm();
			}
			else
			{
				sound.StopBgm();
			}
		}
	}

	private void OnClick5()
	{
		// Switches to the credit screen using the same reuse-or-load-additively pattern as
		// OnClick8.
		GameObject creditScreen = GameObject.Find("CreditScreen");
		if (creditScreen != null)
		{
			creditScreen.GetComponent<CreditScreen>().Load();
			this.Unload();
		}
		else
		{
			// The additive scene loads later, so this screen stays up until that scene raises
			// SceneLoadComplete, which then calls Unload.
			Application.LoadLevelAdditive("CreditScreen");
			this.gameContext.SceneLoadComplete += this.Unload;
		}
	}

	private void OnClick6()
	{
		// Opens the URL in a view intent through the current Android activity, then disposes the
		// Java references.
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW");
			AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "http://catalog.example");
			intent.Call<AndroidJavaObject>("setData", uri);
			activity.Call("startActivity", intent);
			if (intent != null)
			{
				intent.Dispose();
			}
			if (uriClass != null)
			{
				uriClass.Dispose();
			}
			if (activity != null)
			{
				activity.Dispose();
			}
			if (unityPlayer != null)
			{
				unityPlayer.Dispose();
			}
		}
	}

	/// <summary>
	/// Calls a plugin to launch another app, passing the current activity. The Java references are
	/// then disposed.
	/// </summary>
	private void OnClick7()
	{
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass plugin = new AndroidJavaClass("com.hoge.callactivity.Plugin");
			plugin.CallStatic("launchActivity", "com.hoge.callactivity", activity);
			plugin.Dispose();
			activity.Dispose();
			unityPlayer.Dispose();
		}
	}

	private void OnClick8()
	{
		// Back leads to the play screen while a game is in progress and to the start screen
		// otherwise.
		if (!this.gameContext.playData.isGamePlaying)
		{
			GameObject gameStartScreen = GameObject.Find("GameStartScreen");
			if (gameStartScreen != null)
			{
				gameStartScreen.GetComponent<GameStartScreen>().Load();
				this.Unload();
			}
			else
			{
				Application.LoadLevelAdditive("GameStartScreen");
				this.gameContext.SceneLoadComplete += this.Unload;
			}
		}
		else
		{
			GameObject gamePlayScreen = GameObject.Find("GamePlayScreen");
			if (gamePlayScreen != null)
			{
				gamePlayScreen.GetComponent<GamePlayScreen>().Load();
				this.Unload();
			}
			else
			{
				Application.LoadLevelAdditive("GamePlayScreen");
				this.gameContext.SceneLoadComplete += this.Unload;
			}
		}
	}

	private void LoadSettingFlags()
	{
		this.isVibrationOn = this.gameContext.saveDataManager.LoadVibratorSetting();
		this.isSoundOn = this.gameContext.saveDataManager.LoadSoundSetting();
		this.isGuideOn = this.gameContext.saveDataManager.LoadNavigatorSetting();
	}

	/// <summary>
	/// Each control is built only while its field is null, so repeated calls create no duplicates
	/// and a call after Unload rebuilds what Release destroyed.
	/// </summary>
	private void InitButton()
	{
		if (this.button1 == null)
		{
			this.button1 = new GameObject("button1");
			this.button1.AddComponent<Button>();
			this.button1.GetComponent<Button>().Init("Texture/0500_btn1", "Texture/0500_btn1_on", this.gameContext.GetSetPoint(240f, 600f, 0.5f), base.gameObject, false);
			this.button1.GetComponent<Button>().OnClick += this.OnClick1;
		}
		if (this.button2 == null)
		{
			this.button2 = new GameObject("button2");
			this.button2.AddComponent<ToggleButton>();
			// Toggle buttons take four textures and start in the state of the matching flag loaded
			// from the save data.
			this.button2.GetComponent<ToggleButton>().Init("Texture/0500_btn2_1", "Texture/0500_btn2_2", "Texture/0500_btn2_1_on", "Texture/0500_btn2_2_on", this.gameContext.GetSetPoint(135f, 490f, 0.5f), base.gameObject, this.isVibrationOn);
			this.button2.GetComponent<ToggleButton>().OnClick += this.OnClick2;
		}
		if (this.button3 == null)
		{
			this.button3 = new GameObject("button3");
			this.button3.AddComponent<ToggleButton>();
			this.button3.GetComponent<ToggleButton>().Init("Texture/0500_btn3", "Texture/0500_btn3_2", "Texture/0500_btn3_on", "Texture/0500_btn3_2_on", this.gameContext.GetSetPoint(345f, 490f, 0.5f), base.gameObject, this.isGuideOn);
			this.button3.GetComponent<ToggleButton>().OnClick += this.OnClick3;
		}
		if (this.button4 == null)
		{
			this.button4 = new GameObject("button4");
			this.button4.AddComponent<ToggleButton>();
			this.button4.GetComponent<ToggleButton>().Init("Texture/0500_btn4_1", "Texture/0500_btn4_2", "Texture/0500_btn4_1_on", "Texture/0500_btn4_2_on", this.gameContext.GetSetPoint(135f, 405f, 0.5f), base.gameObject, this.isSoundOn);
			this.button4.GetComponent<ToggleButton>().OnClick += this.OnClick4;
		}
		if (this.button5 == null)
		{
			this.button5 = new GameObject("button5");
			this.button5.AddComponent<Button>();
			this.button5.GetComponent<Button>().Init("Texture/0500_btn5", "Texture/0500_btn5_on", this.gameContext.GetSetPoint(345f, 405f, 0.5f), base.gameObject, false);
			this.button5.GetComponent<Button>().OnClick += this.OnClick5;
		}
		if (this.button6 == null)
		{
			this.button6 = new GameObject("button6");
			this.button6.AddComponent<Button>();
			this.button6.GetComponent<Button>().Init("Texture/0500_btn6", "Texture/0500_btn6_on", this.gameContext.GetSetPoint(240f, 285f, 0.5f), base.gameObject, false);
			this.button6.GetComponent<Button>().OnClick += this.OnClick6;
		}
		if (this.button7 == null)
		{
			this.button7 = new GameObject("button7");
			this.button7.AddComponent<Button>();
			this.button7.GetComponent<Button>().Init("Texture/0500_btn7", "Texture/0500_btn7_on", this.gameContext.GetSetPoint(240f, 205f, 0.5f), base.gameObject, false);
			this.button7.GetComponent<Button>().OnClick += this.OnClick7;
		}
		if (this.button8 == null)
		{
			this.button8 = new GameObject("button8");
			this.button8.AddComponent<Button>();
			this.button8.GetComponent<Button>().Init("Texture/0510_btn1", "Texture/0510_btn1_on", this.gameContext.GetSetPoint(240f, 120f, 0.5f), base.gameObject, true);
			// Button 8's drawn rectangle is replaced by a 157 by 58 base-size rect scaled through
			// GetResizeRect.
			this.button8.GetComponent<Button>().guiTexture.pixelInset = this.gameContext.GetResizeRect(157f, 58f);
			this.button8.GetComponent<Button>().OnClick += this.OnClick8;
		}
		this.gameContext.Debug.Log("### ButtonCreated ###");
	}

	private void InitTexture()
	{
		if (this.bgTexture == null)
		{
			this.bgTexture = new GameObject("backGround");
			this.bgTexture.AddComponent<TextureController>();
			// A z of -1 keeps the background behind the buttons at z 0.5, since GUI textures draw
			// in z order.
			this.bgTexture.GetComponent<TextureController>().Init("Texture/0500_bg", this.gameContext.GetSetPoint(240f, 360f, -1f), base.gameObject);
			// The background is stretched to the full base resolution, scaled for the current
			// screen.
			this.bgTexture.GetComponent<TextureController>().guiTexture.pixelInset = this.gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
		}
	}

	/// <summary>
	/// The fields keep pointing at the destroyed objects; Unity's null comparison lets InitButton
	/// rebuild them later.
	/// </summary>
	private void ReleaseButton()
	{
		if (this.button1 != null)
		{
			this.button1.GetComponent<Button>().Release();
		}
		if (this.button2 != null)
		{
			this.button2.GetComponent<Button>().Release();
		}
		if (this.button3 != null)
		{
			this.button3.GetComponent<Button>().Release();
		}
		if (this.button4 != null)
		{
			this.button4.GetComponent<Button>().Release();
		}
		if (this.button5 != null)
		{
			this.button5.GetComponent<Button>().Release();
		}
		if (this.button6 != null)
		{
			this.button6.GetComponent<Button>().Release();
		}
		if (this.button7 != null)
		{
			this.button7.GetComponent<Button>().Release();
		}
		if (this.button8 != null)
		{
			this.button8.GetComponent<Button>().Release();
		}
	}

	private void ReleaseTexture()
	{
		if (this.bgTexture != null)
		{
			this.bgTexture.GetComponent<TextureController>().Release();
		}
	}
}
