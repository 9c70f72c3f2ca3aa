/*
 * Shows a book of 96 enemy cards in pages of twelve, laid out as a 4 by 3 grid of clickable planes
 * with a "new" mark over each, plus page numbers, an obtained count and a completion percent.
 * Start runs Init once to find GameContext, load the saved flags and build the grid. Load and
 * UnLoad then show or hide the screen by moving its transform and by creating or releasing the
 * buttons and number labels. Update turns horizontal swipes into page changes, passes short taps
 * to the grid and closes an enlarged card. A tap on an obtained card clears its saved new flag and
 * enlarges it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(GameContext))]
public class CardBookScreen : MonoBehaviour {

  /// <summary>
  /// Cards per page, matching the twelve planes built in InitTextures; UpDateTextures multiplies
  /// the page number by it to find the first card index.
  /// </summary>
  private const int columns = 12;

	private GameObject button1;
	private GameObject button2;
	private GameObject button3;

	private GameObject PageLeft;
	private GameObject PageRight;
  private GameObject GetCount;
  private GameObject Percent;

	private List<GameObject> cardTextures;
	private List<ClickPlaneController> planes;
	private List<PlaneController> backgrounds;
  private List<PlaneController> newMarks;

  /// <summary>
  /// Per-card flag from save data that controls the "new" mark; OnClickCard clears one entry and
  /// saves the whole array back.
  /// </summary>
  private bool[] collectionCardOpenFlag;

  /// <summary>
  /// Obtained flag for each card id from 0 to 95, loaded from save data; it decides whether a plane
  /// is touchable, which shader it gets and how many pages exist.
  /// </summary>
  private bool[] collectionFlags;
  private int getCardCount;
  private int getCardPercent;

	/// <summary>
	/// Reset value for downMousePosition after Init and UnLoad.
	/// </summary>
	private Vector3 startMousePosition = new Vector3(-1, -1, -1);
	/// <summary>
	/// Margin for the enlarged card: the card's size shrinks by this amount (its width by two
	/// thirds of it) and its centre moves up by half of it, so to 400 instead of 360 in base units.
	/// </summary>
	private float bannerOffset = 80f;
	private Texture2D[] cardTexture2d;
	/// <summary>
	/// While true, Update ignores swipes and taps and only waits for a press to close the enlarged
	/// card.
	/// </summary>
	private bool isViewCard;
	private bool isLoaded;
  /// <summary>
  /// Set when the enlarged card is closed, so that the release of the closing press is not handled
  /// as a tap on the grid beneath.
  /// </summary>
  private bool isCloseFirst;

	/// <summary>
	/// False until the first mouse release after loading or after closing an enlarged card; that
	/// release is swallowed.
	/// </summary>
	private bool startClick;
	private Vector3 downMousePosition;


	private GameContext gameContext;

	/// <summary>
	/// Number of pages the user can flip through, from GetMaxPageCount; page changes wrap between 1
	/// and this value.
	/// </summary>
	private int maxPage;

	private GameObject bg;
	private GameObject card;

	// Use this for initialization
	void Start () {
		Init ();
	}

	/// <summary>
	/// Order matters: gameContext must already be set by Init, the flags must be reloaded before
	/// GetMaxPageCount reads them, and the page labels must exist before UpDateTextures reads the
	/// current page from PageLeft.
	/// </summary>
	public void Load() {

		InitButtons ();

		gameContext.ResetCamera (GameObject.Find ("Main Camera").camera);
  
    LoadCollectionFlagData();
		maxPage = this.GetMaxPageCount ();
		// UnLoad releases the labels and sets them to null, so here they are rebuilt with the
		// freshly computed page count.
		if (PageRight == null) {
			InitNumbers ();
		}
		
		transform.position = Vector3.zero;
		UpDateTextures();
		isLoaded = true;
    // Clears the shared Escape latch so this screen's Escape handling works again.
    gameContext.isEscapeKeyDown = false;
  }

	public void UnLoad() {

		ReleaseButton ();
		isLoaded = false;
		transform.position = new Vector3 (1000f, 0f, 0f);

		if (PageRight != null) {
			ReleaseNumbers();
		}

		// Removing a handler that was never added has no effect, so this line also works when
		// UnLoad was called directly.
		gameContext.SceneLoadComplete -= UnLoad;

		// Resets the touch state so that the next load starts by swallowing its first release.
		downMousePosition = startMousePosition;
		startClick = false;

	}


	// Update is called once per frame
	void Update () {
		// Init and Load set isLoaded and UnLoad clears it, so a hidden screen ignores all input.
		if (!isLoaded) return;

		if (!isViewCard) {
			if (Input.GetMouseButtonDown(0)) {
				// Only the press position is stored; the gesture is classified on release by
				// comparing it with the release position.
				downMousePosition = Input.mousePosition;
			}
			
			if (Input.GetMouseButtonUp(0)) {

				// Swallows one release: the first one after loading, or the release of the press
				// that just closed an enlarged card.
				if (!startClick) {
					startClick = true;

          if (isCloseFirst) {
            isCloseFirst = false;
          }

					return;
				}
					
				// Horizontal travel over a sixth of the screen width counts as a swipe; on a 1080
				// pixel wide screen that is more than 180 pixels. Dragging right goes to the
				// previous page, dragging left to the next.
				if (Mathf.Abs (downMousePosition.x - Input.mousePosition.x) > Screen.width / 6) {
					
					if (downMousePosition.x - Input.mousePosition.x < 0f) {
						OnClickBack();
            gameContext.Debug.Log("@@@ back @@@");
					} else {
						OnClickNext();
            gameContext.Debug.Log("@@@ next @@@");
					}
				} else if (isCloseFirst) {
          isCloseFirst = false;    
				} else if (Mathf.Abs (downMousePosition.y - Input.mousePosition.y) < Screen.height / 6) {
					foreach(ClickPlaneController plane in planes) {
						plane.TouchDown(Input.mousePosition);
					}	
				}
			}
		} else {
			// Any press closes the enlarged card. Destroying both objects removes the overlay and
			// the card, and the flags make sure the matching release is swallowed.
			if (Input.GetMouseButtonDown(0)) {
				
				gameContext.Debug.Log("@@@@@ CLICK VIEW CARD @@@@@");
				GameObject.Destroy(card);
				GameObject.Destroy(bg);
				isViewCard = false;
        isCloseFirst = true;
        startClick = false;

        GameObject.Find("Sound").GetComponent<Sound>().Play(Sound.SoundName.CANCEL);


			}
		}

    // Runs whether or not a card is enlarged; the shared latch on GameContext keeps one Escape
    // from being handled by more than one screen until a Load or a focus change clears it.
    if (Input.GetKeyUp(KeyCode.Escape) && !gameContext.isEscapeKeyDown)
    {
      gameContext.isEscapeKeyDown = true;
      OnClickNextScene();
    }

	}

	/// <summary>
	/// Steps the current page shown in PageLeft down by one, wrapping from page 1 to maxPage, then
	/// redraws the grid.
	/// </summary>
	private void OnClickBack() {
    
		if (PageLeft.GetComponent<NumberLabel>().Value == 1f) {
			PageLeft.GetComponent<NumberLabel>().Value = maxPage;
		} else {
			PageLeft.GetComponent<NumberLabel>().Value -= 1;
		}
		UpDateTextures ();

	}
	/// <summary>
	/// Steps the page up by one, wrapping from maxPage back to 1; with maxPage 3, the pages go 1,
	/// 2, 3, 1.
	/// </summary>
	private void OnClickNext() {
    
		if (PageLeft.GetComponent<NumberLabel>().Value == maxPage) {
			PageLeft.GetComponent<NumberLabel>().Value = 1f;
		} else {
			PageLeft.GetComponent<NumberLabel>().Value += 1;
		}
		UpDateTextures ();

	}

	/// <summary>
	/// Reuses a GameStartScreen already in the scene if there is one, otherwise loads its level;
	/// this screen is hidden either way.
	/// </summary>
	private void OnClickNextScene() {
		GameObject gameStartScreen = GameObject.Find ("GameStartScreen");
		if (gameStartScreen != null) {
			gameStartScreen.GetComponent<GameStartScreen>().Load();
		} else {
			Application.LoadLevel ("GameStartScreen");
		}

		UnLoad ();
	}

	private void OnClickCard(Texture2D texture) {
		
		// Only touchable planes fire ClickFunc, so textures here come from obtained cards; a plane
		// with no texture passes null and is ignored.
		if (texture != null) {
      string textureName = texture.name;
      // The id comes from the texture name, which for textures that GetEnemyTexture loads from
      // Resources is the padded file name, so "007" parses to 7. A non-numeric name makes
      // Int32.Parse throw.
      int cardId = Int32.Parse(textureName);

      collectionCardOpenFlag[cardId] = false;

      gameContext.saveDataManager.SaveCollectionOpenCardFlags(collectionCardOpenFlag);

      // Redraws at once so the card's new mark disappears before the enlarged view opens.
      UpDateTextures();
      
			isViewCard = true;

			gameContext.Debug.Log("@@@@@ CLICK CARD @@@@@");
			bg = new GameObject("cardBg");
			bg.AddComponent<TextureController>();
			// Full-screen dark overlay at 40 percent opacity; its z of 0.8 is below the card's
			// 0.9, so the card draws over it.
			bg.GetComponent<TextureController>().Init("Texture/background", gameContext.GetSetPoint(240f, 360f, 0.8f), this.gameObject);
			bg.GetComponent<TextureController>().guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth, GameContext.BaseHeight);
			bg.GetComponent<TextureController>().guiTexture.color = new Color(0f , 0f, 0f, 0.4f);
			
			card = new GameObject("viewCard");
			card.AddComponent<TextureController>();
			card.GetComponent<TextureController>().Init(texture, gameContext.GetSetPoint(240f, 360f + bannerOffset / 2f, 0.9f), this.gameObject);
			// In base units the card is 480 minus 53.3 wide and 720 minus 80 high, roughly 427 by
			// 640, then scaled by GameContext.DeviceScale.
			card.GetComponent<TextureController>().guiTexture.pixelInset = gameContext.GetResizeRect(GameContext.BaseWidth - bannerOffset / 1.5f, GameContext.BaseHeight - bannerOffset);
		}
	}

	/// <summary>
	/// Called once from Start. InitScreen must come first because every later step uses
	/// gameContext, and the flags must load before GetMaxPageCount reads them. Buttons and page
	/// labels are not created here but in Load.
	/// </summary>
	private void Init() {

		InitScreen ();
  
    LoadCollectionFlagData();
		maxPage = this.GetMaxPageCount ();

		ReadCardTextures ();

		InitTextures ();

		downMousePosition = startMousePosition;

		isLoaded = true;
    gameContext.isEscapeKeyDown = false;
  }
	

	private void InitScreen () {
		gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();
		gameContext.ResetCamera (GameObject.Find ("Main Camera").camera);
	}

	/// <summary>
	/// Builds the next, back and exit buttons; each button's click event is wired to the same
	/// handler as the matching swipe or Escape.
	/// </summary>
	private void InitButtons() {

		button1 = new GameObject ("button1");
		button1.AddComponent<Button>();
		button1.GetComponent<Button>().Init("Texture/0200_btn3", "Texture/0200_btn3_on", gameContext.GetSetPoint(320f, 150f, 0.5f), this.gameObject, false);
		button1.GetComponent<Button>().OnClick += OnClickNext;
		
		button2 = new GameObject ("button2");
		button2.AddComponent<Button>();
		button2.GetComponent<Button>().Init("Texture/0200_btn2", "Texture/0200_btn2_on", gameContext.GetSetPoint(160f, 150f, 0.5f), this.gameObject, false);
		button2.GetComponent<Button>().OnClick += OnClickBack;

		button3 = new GameObject ("button3");
		button3.AddComponent<Button>();
		button3.GetComponent<Button>().Init("Texture/0200_btn1", "Texture/0200_btn1_on", gameContext.GetSetPoint(240f, 100f, 0.5f), this.gameObject, true);
		button3.GetComponent<Button>().OnClick += OnClickNextScene;
	}

	/// <summary>
	/// Only calls Release on each button; the fields keep their references, and Load creates new
	/// buttons each time.
	/// </summary>
	private void ReleaseButton() {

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

	/// <summary>
	/// PageRight shows the page total and PageLeft the current page, starting at 1; GetCount and
	/// Percent start at 100 and are overwritten by the next UpDateTextures.
	/// </summary>
	private void InitNumbers() {
    
		PageRight = NumberLabelFactory.Create (gameContext.GetSetPoint (260f, 150f, 0.5f), 1, NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/0200_page/"));
		PageRight.GetComponent<NumberLabel>().SetParams(260f, 150f, 12f, 20f, 2f);
		PageRight.GetComponent<NumberLabel>().ChangeValue(maxPage);
		
		PageLeft = NumberLabelFactory.Create (gameContext.GetSetPoint (260f, 150f, 0.5f), 1, NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/0200_page/"));
		PageLeft.GetComponent<NumberLabel>().SetParams(220f, 150f, 12f, 20f, 2f);
		PageLeft.GetComponent<NumberLabel>().Value = 1f;

    GetCount = NumberLabelFactory.Create(gameContext.GetSetPoint(260f, 150f, 0.5f), 2, NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/0200_comp/"));
		GetCount.GetComponent<NumberLabel>().SetParams(190f, 652f, 7.5f, 12.5f, 1f);
		GetCount.GetComponent<NumberLabel>().Value = 100f;		

    Percent = NumberLabelFactory.Create(gameContext.GetSetPoint(260f, 150f, 0.5f), 3, NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/0200_comp/"));
		Percent.GetComponent<NumberLabel>().SetParams(310f, 652f, 7.5f, 12.5f, 1f);
		Percent.GetComponent<NumberLabel>().Value = 100f;		

	}

	/// <summary>
	/// Each label is set to null after release so that Load's null check on PageRight rebuilds
	/// them.
	/// </summary>
	private void ReleaseNumbers() {
		if (PageRight != null) {
			PageRight.GetComponent<NumberLabel>().Release();
			PageRight = null;
		}

		if (PageLeft != null) {
			PageLeft.GetComponent<NumberLabel>().Release();
			PageLeft = null;
		}

		if (GetCount != null) {
			GetCount.GetComponent<NumberLabel>().Release();
			GetCount = null;
		}
		if (Percent != null) {
			Percent.GetComponent<NumberLabel>().Release();
			Percent = null;
		}
	}


  /// <summary>
  /// Builds the full-screen background and the 4 by 3 grid. Planes are added row by row from the
  /// top left, so list positions 0 to 11 match the card order within a page. Each plane gets a
  /// "new" mark plane above its top left corner.
  /// </summary>
  private void InitTextures() {

		PlaneController bgplane1 = new PlaneController ();
		bgplane1.Init ("Texture/0200_bg", null, new Vector3 (240f, 360f, 400f), this.gameObject, false);
		bgplane1.SetSize (GameContext.BaseWidth, GameContext.BaseHeight);

		cardTextures = new List<GameObject> ();
		planes = new List<ClickPlaneController> ();
		backgrounds = new List<PlaneController>();
    newMarks = new List<PlaneController>();

		gameContext.Debug.Log ("IniteTextures");
		for (int y = 0; y < 3; y++) {
			for (int x = 0; x < 4; x++) {

				ClickPlaneController plane = new ClickPlaneController();
				// Column centres step by 103.2 starting from 86.6 (x 0 gives 86.6, x 1 gives
				// 189.8); row heights step down by 150, from 565 for the top row (y 0) to 265 for
				// the bottom row (y 2).
				plane.Init (null, "Shader/SilCardInVisible", new Vector3 (x * 81.6f + (21.6f * (x + 1) + 65f), (2 - y) * 125f + (25f * ((2 - y) + 1) + 240f), 200f), this.gameObject, false);
				plane.SetSize (90f, 135f);
				plane.ClickFunc += this.OnClickCard;
				planes.Add(plane);

        PlaneController newPlane = new PlaneController();
        newPlane.Init("Texture/0200_new", "Shader/MyTransparentDiffuse", new Vector3(x * 81.6f + (21.6f * (x + 1) + 65f) - 30f, (2 - y) * 125f + (25f * ((2 - y) + 1) + 240f) + 65f, 50f), this.gameObject, false);
        newPlane.SetSize(55f, 27f);
        newMarks.Add(newPlane);

			}
		}

		// PageRight is null on the first run from Init, so the grid is filled later by Load.
		if (PageRight != null) {
			this.UpDateTextures();
		}
	}

	/// <summary>
	/// Fills the twelve planes for the current page; page 2, for example, covers card ids 12 to 23.
	/// cardCount advances on every branch, so plane n always shows card sIndex plus n.
	/// </summary>
	private void UpDateTextures() {

    // 4(x) * 3(y)  1ページ分
		int sIndex = (int)PageLeft.GetComponent<NumberLabel> ().Value * columns - columns;
		int eIndex = sIndex + (columns - 1);

		int cardCount = 0;
		for (int i = sIndex; i < eIndex + 1; i++) {

			if (i < 96) {

        // Obtained cards get their image, touch, the SilCardVisble shader and a new mark that
        // shows while their open flag is set. Other cards keep the same image under the
        // SilCardInVisible shader, with touch off and the mark hidden by zero alpha.
        if (this.collectionFlags[i]) {
          planes[cardCount].SetTexture (GetEnemyTexture(i));
          planes[cardCount].setEnableTouch(true);
          planes[cardCount].SetShader(Resources.Load("Shader/SilCardVisble") as Shader, false, true);
          
          if (this.collectionCardOpenFlag[i]) {
            newMarks[cardCount].SetColor(new Color(1f, 1f, 1f , 1f));
          } else {
            newMarks[cardCount].SetColor(new Color(1f, 1f, 1f, 0f));
          }

          cardCount++;

        } else {

          newMarks[cardCount].SetColor(new Color(1f, 1f, 1f , 0f));

          planes[cardCount].SetTexture (GetEnemyTexture(i));
          planes[cardCount].setEnableTouch(false);

          planes[cardCount++].SetShader(Resources.Load("Shader/SilCardInVisible") as Shader, false, true);

        }


			} else {

				cardTextures[cardCount++].GetComponent<GUITexture>().texture = cardTexture2d[2];
				
			}

		}

    // These totals come from LoadCollectionFlagData and cover the whole collection, not just this
    // page.
    GetCount.GetComponent<NumberLabel>().Value = this.getCardCount;
    Percent.GetComponent<NumberLabel>().Value = this.getCardPercent;
	}


  /// <summary>
  /// Counts obtained cards among ids 0 to 95 and loads the new-mark flags; both arrays need at
  /// least 96 entries.
  /// </summary>
  private void LoadCollectionFlagData()
  {
    this.collectionFlags = gameContext.saveDataManager.LoadCollectionFlags();
    this.getCardCount = 0;
    for (int i = 0; i < 96; i++)
    {
      if (this.collectionFlags[i])
      {
        this.getCardCount++;
      }
    }

    this.collectionCardOpenFlag = gameContext.saveDataManager.LoadCollectionOpenCardFlags();
    // The percent is truncated: 50 cards give 50 / 96 * 100 = 52.08, shown as 52.
    this.getCardPercent = (int)((float)this.getCardCount / 96 * 100);
  }


	private void ReadCardTextures() {
		cardTexture2d = new Texture2D[3];
    cardTexture2d[0] = Resources.Load("Texture/0200_card") as Texture2D;
    cardTexture2d[1] = Resources.Load("Texture/0200_card_sample") as Texture2D;
    cardTexture2d[2] = Resources.Load("Texture/background") as Texture2D;
	}

  /// <summary>
  /// Builds a three-digit name by padding with zeros and keeping the last three characters: 7 gives
  /// "007", and 42 gives "0042", then "042". A texture preloaded under the same path in GameContext
  /// is preferred over Resources.Load.
  /// </summary>
  private Texture2D GetEnemyTexture(int cardId)
  {
    string fileName = "00" + cardId;
    fileName = fileName.Substring(fileName.Length - 3, 3);

    string path = "Texture/Enemy/" + fileName;

    gameContext.Debug.Log("##### Enemy Texture fileName = " + path);


    Texture2D preLoadTexture = gameContext.GetPreloadTexture(path);
    if (preLoadTexture != null)
    {
      return preLoadTexture;
    }
    else
    {
      return Resources.Load(path) as Texture2D;
    }
  }


  /// <summary>
  /// Three pages are always available; each fully collected block of twelve among ids 0 to 83 adds
  /// one page, up to eight. Collecting all of ids 0 to 11 and 24 to 35 gives five pages, even when
  /// ids 12 to 23 are incomplete.
  /// </summary>
  private int GetMaxPageCount() {

    // 0 ~ 95を12コずつに分割して、ページ居るかどうか調べる
    int pageCount = 3;

    if (collectionFlags[0] && collectionFlags[1] && collectionFlags[2] && collectionFlags[3] &&
      collectionFlags[4] && collectionFlags[5] && collectionFlags[6] && collectionFlags[7] &&
      collectionFlags[8] && collectionFlags[9] && collectionFlags[10] && collectionFlags[11])
    {
      pageCount += 1;
    }

    if (collectionFlags[12] && collectionFlags[13] && collectionFlags[14] && collectionFlags[15] &&
      collectionFlags[16] && collectionFlags[17] && collectionFlags[18] && collectionFlags[19] &&
      collectionFlags[20] && collectionFlags[21] && collectionFlags[22] && collectionFlags[23])
    {
      pageCount += 1;
    }

    if (collectionFlags[24] && collectionFlags[25] && collectionFlags[26] && collectionFlags[27] &&
      collectionFlags[28] && collectionFlags[29] && collectionFlags[30] && collectionFlags[31] &&
      collectionFlags[32] && collectionFlags[33] && collectionFlags[34] && collectionFlags[35])
    {
      pageCount += 1;
    }

    if (collectionFlags[36] && collectionFlags[37] && collectionFlags[38] && collectionFlags[39] &&
      collectionFlags[40] && collectionFlags[41] && collectionFlags[42] && collectionFlags[43] &&
      collectionFlags[44] && collectionFlags[45] && collectionFlags[46] && collectionFlags[47])
    {
      pageCount += 1;
    }

    if (collectionFlags[48] && collectionFlags[49] && collectionFlags[50] && collectionFlags[51] &&
      collectionFlags[52] && collectionFlags[53] && collectionFlags[54] && collectionFlags[55] &&
      collectionFlags[56] && collectionFlags[57] && collectionFlags[58] && collectionFlags[59])
    {
      pageCount += 1;
    }

    if (collectionFlags[60] && collectionFlags[61] && collectionFlags[62] && collectionFlags[63] &&
      collectionFlags[64] && collectionFlags[65] && collectionFlags[66] && collectionFlags[67] &&
      collectionFlags[68] && collectionFlags[69] && collectionFlags[70] && collectionFlags[71])
    {
      pageCount += 1;
    }

    if (collectionFlags[72] && collectionFlags[73] && collectionFlags[74] && collectionFlags[75] &&
      collectionFlags[76] && collectionFlags[77] && collectionFlags[78] && collectionFlags[79] &&
      collectionFlags[80] && collectionFlags[81] && collectionFlags[82] && collectionFlags[83])
    {
      pageCount += 1;
    }

    if (pageCount > 8)
    {
      pageCount = 8;
    }

    return pageCount;
  }

	/// <summary>
	/// Grid plane that reports taps with the texture it currently shows; UpDateTextures switches
	/// touch on or off for each card through setEnableTouch.
	/// </summary>
	public class ClickPlaneController : PlaneController {

		public event Action<Texture2D> ClickFunc;

		public override void TouchDown (Vector3 mousePosition) {
			if (!enableTouch) return;

			// Scales the pixel position into the 480 by 720 base space by the screen's own width
			// and height ratios, then tests it against the plane's rectangle.
			Vector3 point = new Vector3 (mousePosition.x / Screen.width * GameContext.BaseWidth, mousePosition.y / Screen.height * GameContext.BaseHeight, 0f);
			if (rect.Contains (new Vector2(point.x, point.y))) {
				if(ClickFunc != null) ClickFunc (plane.GetComponent<MeshRenderer>().materials[0].mainTexture as Texture2D);
				// The OK sound plays on every hit, even when no ClickFunc handler is subscribed.
				sound.Play(Sound.SoundName.OK);
			}
		}

    public void setEnableTouch(bool enableTouch)
    {
      this.enableTouch = enableTouch;
    }

	}

}
