using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the cards won in the game just played and adds them to the collection with their "new"
/// marks. Its button, or Escape, goes on to the point result.
/// </summary>
public class ResultCardScreen : MonoBehaviour
{
	private GameContext gameContext;

	private bool isView = false;

	private GameObject button1;
	private GameObject bgTexture;
	private List<GameObject> cardTextures = new List<GameObject>();

	void Start()
	{
		gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();

		InitButton();
		InitTexture();
		InitValues();

		// Signals the screen that requested this load so it can unload itself.
		gameContext.DoSceneLoadComplete();

		isView = true;
		gameContext.isEscapeKeyDown = false;
	}

	/// <summary>
	/// Shows the cards in playData.GetCardIds, plays GET and saves them into the collection, their
	/// open flags set so that the card book marks them as new.
	/// </summary>
	public void InitValues()
	{
		ReleaseCards();

		bool[] collectionFlags = gameContext.saveDataManager.LoadCollectionFlags();
		bool[] openCardFlags = gameContext.saveDataManager.LoadCollectionOpenCardFlags();
		List<int> cardIds = gameContext.playData.GetCardIds;
		for (int i = 0; i < cardIds.Count; i++)
		{
			collectionFlags[cardIds[i]] = true;
			openCardFlags[cardIds[i]] = true;

			// Five cards a row, two rows; the enemy textures are preloaded under their three-digit
			// ids.
			GameObject card = new GameObject("card" + i);
			card.AddComponent<TextureController>();
			card.GetComponent<TextureController>().Init(gameContext.GetPreloadTexture("Texture/Enemy/" + cardIds[i].ToString("000")),
			                                            gameContext.GetSetPoint(64f + (i % 5) * 88f, 480f - (i / 5) * 160f, 0.5f), gameObject);
			card.guiTexture.pixelInset = gameContext.GetResizeRect(80f, 120f);
			card.transform.parent = transform;
			cardTextures.Add(card);
		}
		gameContext.saveDataManager.SaveCollectionFlags(collectionFlags);
		gameContext.saveDataManager.SaveCollectionOpenCardFlags(openCardFlags);

		GameObject.Find("Sound").GetComponent<Sound>().Play(Sound.SoundName.GET);
	}

	public void Load()
	{
		InitButton();
		InitTexture();

		transform.position = Vector3.zero;

		isView = true;
		gameContext.isEscapeKeyDown = false;
	}

	public void Unload()
	{
		ReleaseButton();
		ReleaseTexture();
		ReleaseCards();

		// Moved off to x = 10, out of view, so Load can show it again.
		transform.position = new Vector3(10f, 0f, 0f);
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

	private void InitButton()
	{
		button1 = new GameObject("button1");
		button1.AddComponent<Button>();
		button1.GetComponent<Button>().Init("Texture/1300_btn1", "Texture/1300_btn1_on", gameContext.GetSetPoint(240f, 150f, 0.5f), gameObject, false);
		button1.GetComponent<Button>().OnClick += OnClick1;
	}

	private void ReleaseButton()
	{
		if (button1 != null) {
			button1.GetComponent<Button>().Release();
		}
	}

	private void InitTexture()
	{
		bgTexture = new GameObject("backGround");
		bgTexture.AddComponent<TextureController>();
		bgTexture.GetComponent<TextureController>().Init("Texture/1300_bg", gameContext.GetSetPoint(240f, 360f, -1f), gameObject);
		bgTexture.GetComponent<TextureController>().guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
	}

	private void ReleaseTexture()
	{
		if (bgTexture != null) {
			bgTexture.GetComponent<TextureController>().Release();
		}
	}

	private void ReleaseCards()
	{
		foreach (GameObject card in cardTextures) {
			card.GetComponent<TextureController>().Release();
		}
		cardTextures.Clear();
	}

	/// <summary>
	/// Goes on to the point result, reusing it when it is already loaded.
	/// </summary>
	private void OnClick1()
	{
		GameObject resultPointScreen = GameObject.Find("ResultPointScreen");
		if (resultPointScreen != null) {
			resultPointScreen.GetComponent<ResultPointScreen>().Load();
			Unload();
		} else {
			Application.LoadLevelAdditive("ResultPointScreen");
			gameContext.SceneLoadComplete += Unload;
		}
	}
}
