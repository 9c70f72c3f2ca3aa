/*
 * Shows the last game's score over a background with three buttons, and can be hidden and shown
 * again without being rebuilt. Start and Load both build the widgets. Unload releases them, moves
 * the root out of view and stops listening for SceneLoadComplete, and Load moves the root back to
 * the origin. Going back to the title either reuses an already loaded GameStartScreen at once, or
 * loads it additively and puts off Unload until SceneLoadComplete fires.
 */
using UnityEngine;

/// <summary>
/// Shows the score of the game just played and posts it to the leaderboard. Twitter and LINE share
/// it; its button, or Escape, goes back to the title.
/// </summary>
public class ResultPointScreen : MonoBehaviour
{
	private GameContext gameContext;

	private bool isView = false;

	private GameObject button1;
	private GameObject button2;
	private GameObject button3;
	private GameObject bgTexture;
	private GameObject scoreNumberLabel;

	void Start()
	{
		gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();

		InitButton();
		InitTexture();
		InitScore();

		// Called only after the widgets exist. ResultCardScreen subscribes its own Unload to
		// SceneLoadComplete when it loads this scene additively.
		gameContext.DoSceneLoadComplete();

		isView = true;
		// isEscapeKeyDown is shared through GameContext. Update sets it when it handles a release,
		// so other screens that test it skip that same release. Each screen clears it once it is
		// shown.
		gameContext.isEscapeKeyDown = false;
	}

	public void Load()
	{
		InitButton();
		InitTexture();
		InitScore();

		transform.position = Vector3.zero;

		isView = true;
		gameContext.isEscapeKeyDown = false;
	}

	public void Unload()
	{
		ReleaseButton();
		ReleaseTexture();
		// The score label is released here because Load rebuilds it through InitScore along with
		// the buttons and background.
		if (scoreNumberLabel != null) {
			scoreNumberLabel.GetComponent<NumberLabel>().Release();
		}

		// Moved off to x = 10, out of view, so Load can show it again.
		transform.position = new Vector3(10f, 0f, 0f);
		// Removing a handler that was never added does nothing, so this line holds both when
		// Unload is called directly and when it runs after an additive load.
		gameContext.SceneLoadComplete -= Unload;
		isView = false;
	}

	void Update()
	{
		if (!isView) return;

		if (Input.GetKeyUp(KeyCode.Escape) && !gameContext.isEscapeKeyDown) {
			gameContext.isEscapeKeyDown = true;
			OnClick1();
		}
	}

	/// <summary>
	/// Shows the new score and posts it to the leaderboard.
	/// </summary>
	private void InitScore()
	{
		// playData.Score is read on every call, so a Load after a newer game shows that game's
		// score.
		scoreNumberLabel = NumberLabelFactory.Create(gameContext.GetSetPoint(240f, 400f, 0.5f), 10, NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/1100_score/"), gameContext.playData.Score);
		scoreNumberLabel.GetComponent<NumberLabel>().SetParams(135f, 400f, 21f, 33f, 2f);

		GameObject.Find("AdIcon").GetComponent<BannerTest>().SetScore(gameContext.playData.Score);
	}

	private void InitButton()
	{
		button1 = new GameObject("button1");
		button1.AddComponent<Button>();
		button1.GetComponent<Button>().Init("Texture/1400_btn1", "Texture/1400_btn1_on", gameContext.GetSetPoint(240f, 150f, 0.5f), gameObject, false);
		button1.GetComponent<Button>().OnClick += OnClick1;

		button2 = new GameObject("button2");
		button2.AddComponent<Button>();
		// button2 and button3 sit at x 135 and 345, 105 either side of the centre 240 that button1
		// and the background use.
		button2.GetComponent<Button>().Init("Texture/1400_btn2", "Texture/1400_btn2_on", gameContext.GetSetPoint(135f, 270f, 0.5f), gameObject, false);
		button2.GetComponent<Button>().OnClick += OnClick2;

		button3 = new GameObject("button3");
		button3.AddComponent<Button>();
		button3.GetComponent<Button>().Init("Texture/1400_btn3", "Texture/1400_btn3_on", gameContext.GetSetPoint(345f, 270f, 0.5f), gameObject, false);
		button3.GetComponent<Button>().OnClick += OnClick3;
	}

	private void ReleaseButton()
	{
		if (button1 != null) {
			button1.GetComponent<Button>().Release();
		}
		if (button2 != null) {
			button2.GetComponent<Button>().Release();
		}
		if (button3 != null) {
			button3.GetComponent<Button>().Release();
		}
	}

	private void InitTexture()
	{
		bgTexture = new GameObject("backGround");
		bgTexture.AddComponent<TextureController>();
		bgTexture.GetComponent<TextureController>().Init("Texture/1400_bg", gameContext.GetSetPoint(240f, 360f, -1f), gameObject);
		bgTexture.GetComponent<TextureController>().guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
	}

	private void ReleaseTexture()
	{
		if (bgTexture != null) {
			bgTexture.GetComponent<TextureController>().Release();
		}
	}

	/// <summary>
	/// Back to the title with the title BGM, reusing the title screen when it is already loaded.
	/// </summary>
	private void OnClick1()
	{
		GameObject gameStartScreen = GameObject.Find("GameStartScreen");
		if (gameStartScreen != null) {
			Sound sound = GameObject.Find("Sound").GetComponent<Sound>();
			sound.SetBgm(Sound.BgmName.TITLE);
			sound.PlayBgm();
			gameStartScreen.GetComponent<GameStartScreen>().Load();
			Unload();
		} else {
			Application.LoadLevelAdditive("GameStartScreen");
			// Until SceneLoadComplete fires, this screen stays in place and keeps handling input.
			gameContext.SceneLoadComplete += Unload;
		}
	}

	private void OnClick2()
	{
		Twitter.Tweet(gameContext.playData.Score.ToString());
	}

	private void OnClick3()
	{
		Line.PostMessage(gameContext.playData.Score.ToString());
	}
}
