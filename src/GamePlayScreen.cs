/*
 * A Unity MonoBehaviour runs a swipe-scoring minigame over a series of enemy rounds, driven one
 * frame at a time by Update calling PlayGameWork, which switches on gameState. Start builds every
 * plane and label once, and either begins a new run from a Lottery result or resumes one through
 * LoadState. Within a round, SlashWork records the swipe, Judge asks JudgmentManager for the
 * accuracy percent, and the percent is counted up on screen. The model line then fades in, a
 * rating animation and a combo animation play, and a white-out moves on to the next enemy. When
 * another screen is opened, SaveState copies the round fields into gameContext.playData.temporary,
 * Unload parks this object off screen, and Load plus LoadState bring it back; a separate timer
 * refills plays up to MaxGameCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayScreen : MonoBehaviour
{

	/// <summary>
	/// Caps the stored play count in UpdateCountUpTime and sizes timeToggle, so three play icons
	/// are built.
	/// </summary>
	private const int MaxGameCount = 3;

	/// <summary>
	/// Passed to Application.targetFrameRate; every animation here counts frames rather than
	/// seconds, so at 15 frames per second one animation step lasts about 67 ms. DrawFps also uses
	/// it as the sample window.
	/// </summary>
	private const int Fps = 15;

	/// <summary>
	/// A normal round moves Start → Slash → Jurge → SlashEffect → Score → PerfectLine → Anime →
	/// AnimeWork → ComboAnime → Next → NextChara and back to Start; Next goes to End after the last
	/// round, and Unload sets Unload so PlayGameWork stops matching any active case.
	/// </summary>
	public enum GameState
	{
		Start,
		Slash,
		Jurge,
		SlashEffect,
		Score,
		Anime,
		AnimeWork,
		Wait,
		Next,
		NextChara,
		End,
		Unload,
		PerfectLine,
		ComboAnime
	}

	/// <summary>
	/// When true, enemyId is replaced by createLineIds, the silhouette is switched off, the model
	/// line is drawn while not touching, and each accepted swipe is logged in base-screen units.
	/// </summary>
	private bool isLineCreateDebug = false;

	/// <summary>
	/// Enemy ids used instead of the lottery result when isLineCreateDebug is true; it has ten
	/// entries, one per round of a normal run.
	/// </summary>
	private int[] createLineIds = new int[]{ 87, 91, 92, 93, 39, 40, 41, 42, 45, 46 };

	/// <summary>
	/// Filled with 0 to 95 when isPerfectLineCheckFlag is true, so the run walks through 96 enemy
	/// ids and Next ends it at roundCount 96.
	/// </summary>
	private int[] perfectLineCheckIds;

	/// <summary>
	/// When true, the Jurge case overwrites the judged percent with debugPercent.
	/// </summary>
	private bool isPercentDebug = false;

	/// <summary>
	/// When true, Jurge skips Judge and goes straight to Next, and the score label shows the
	/// current enemy id instead of the score.
	/// </summary>
	private bool isPerfectLineCheckFlag = false;

	/// <summary>
	/// Supplies each enemy's model line start and end points and the accuracy rate; it is stored in
	/// playData.temporary so a resumed round keeps the same instance.
	/// </summary>
	private JudgmentManager judgmentManager;

	/// <summary>
	/// Enemy ids for the run, indexed by roundCount - 1.
	/// </summary>
	private int[] enemyId;

	private Sound sound;

	private GameContext gameContext;

	private GameState gameState;

	/// <summary>
	/// Set by Load; Update clears it and returns before the Escape check, so Escape is ignored on
	/// the first frame after returning to this screen.
	/// </summary>
	private bool isFirst;

	private int score;

	/// <summary>
	/// Plays currently available, from 0 to MaxGameCount; loaded from save data and shown by the
	/// lit timeToggle icons.
	/// </summary>
	private int gameCount;

	/// <summary>
	/// Update does nothing while this is false; Unload clears it, and Start and Load set it.
	/// </summary>
	private bool isView;

	/// <summary>
	/// Main rating sprite for the Bad, Good, Great and Perfect animations; animationEffectPlane
	/// below carries their extra light, star, firework or split-half sprite.
	/// </summary>
	private PlaneController animationPlane;

	private PlaneController animationEffectPlane;

	private PlaneController enemyGirlbackGround;

	/// <summary>
	/// Enemy picture, drawn with a silhouette shader or a plain transparent one by
	/// UseEnemySilhouette; enemyGirlbackGround is switched between two blend shaders at the same
	/// time.
	/// </summary>
	private PlaneController enemyGirlCharacterPlane;

	/// <summary>
	/// Full-size white overlay whose alpha DrawWhiteOutAnimation ramps up and down during round
	/// transitions.
	/// </summary>
	private PlaneController whiteOutAnimationPlane;

	/// <summary>
	/// Shows the combo number texture; comboPlane shows the fixed combo caption beside it.
	/// </summary>
	private PlaneController comboCountAnimationPlane;

	private PlaneController comboPlane;

	/// <summary>
	/// Centre strip of the model line; the Left and Right planes are its end caps, and all three
	/// are parented to enemyGirlMasterObject so they move and rotate as one.
	/// </summary>
	private PlaneController enemyPerfectLinePlane;

	private PlaneController enemyPerfectLinePlaneLeft;

	private PlaneController enemyPerfectLinePlaneRight;

	/// <summary>
	/// Line from the swipe start to the current or final touch point, laid out by
	/// DrawPlayerLineForPlane.
	/// </summary>
	private PlaneController playerLinePlane;

	private PlaneController yajirushiWakuPlane;

	private PlaneController yajirushiPlane;

	/// <summary>
	/// GUI texture that follows the finger during Slash; it is parked at (-999, -999), outside the
	/// screen, when not touching.
	/// </summary>
	private GameObject playerCursor;

	/// <summary>
	/// Round lamp that moves down 31.6 units per round in UpdateRoundToggle.
	/// </summary>
	private PlaneController roundTogglePlane;

	private TextureController percentNumberEffect;

	private GameObject roundNumberLabel;

	/// <summary>
	/// Swipe start and end are kept in screen pixels from Input.mousePosition, and are only scaled
	/// to base units where drawn or logged.
	/// </summary>
	private Vector3 startFlickPosition;

	private Vector3 endFlickPosition;

	private bool onTouch;

	/// <summary>
	/// Not filled in the code shown; it is only carried through SaveState and LoadState.
	/// </summary>
	private List<GameObject> effectObjectList;

	private Vector3 effectPosition;

	private bool isDrawComboAnimation;

	private bool isKirikae;

	/// <summary>
	/// One twentieth of the swipe span on each axis, signed toward the end point; a swipe from
	/// (100, 200) to (500, 100) gives moveX 20 and moveY -5.
	/// </summary>
	private float moveX;

	private float moveY;

	/// <summary>
	/// Accuracy from JudgmentManager.GetAccuracyRate; the bands below 75, 75 to 89, 90 to 99 and
	/// 100 choose sound, score and animation.
	/// </summary>
	private int percent;

	private GameObject percentNumberLabel;

	/// <summary>
	/// The "+score" number and its plus sign, created by SetPlusScorePreview on a scoring round and
	/// removed in Next by DeletePlusScorePreview.
	/// </summary>
	private GameObject scorePlusNumberLabel;

	private GameObject plusTexture;

	/// <summary>
	/// Parent of the three model line planes; the planes are laid out once per round and then this
	/// object is moved and rotated.
	/// </summary>
	private GameObject enemyGirlMasterObject;

	/// <summary>
	/// False until the model line has been laid out for the current round; InitEnemyPerfectLine
	/// clears it in the Start state, so each round lays it out once.
	/// </summary>
	private bool isSetPosition;

	/// <summary>
	/// Rounds in a row at 75 percent or more; any round below 75 resets it to 0, and the combo
	/// animation only plays from 2.
	/// </summary>
	private int comboCount;

	/// <summary>
	/// Ids of enemies cleared at 90 percent or more whose collection flag was not yet set; End
	/// passes the list to the result screens.
	/// </summary>
	private List<int> getCardIdList;

	private GameObject ScoreNumberLabel;

	/// <summary>
	/// Value the percent label is counting up through, 7.3 per frame in DrawScoreEffect.
	/// </summary>
	private float drawPercent;

	/// <summary>
	/// Frame counter shared by the rating animations and AnimeWork; DrawComboCountAnimation also
	/// writes it so the rating animation keeps moving during the combo.
	/// </summary>
	private int animeFrame;

	/// <summary>
	/// Frame counter of the combo animation; 999 is a marker that DrawComboCountAnimation treats as
	/// a reset that shrinks the number plane to zero size.
	/// </summary>
	private int comboAnimationFlame = 1;

	/// <summary>
	/// Shared by both line drawers: each call increments it and updates its planes only when the
	/// old value mod 12 is below 9, so 9 of every 12 calls take effect. It is reset at
	/// Int32.MaxValue so the increment cannot overflow.
	/// </summary>
	private int alphaControllCounter;

	/// <summary>
	/// Frame counter of the model line fade-in in DrawEnemyPerfectLineAnime; set to 0 when the
	/// percent count-up finishes.
	/// </summary>
	private int enemyLineAnimeFrame;

	private float enemyLineMoveX;

	private float enemyLineMoveY;

	private Vector3 enemyLineNowPosition;

	/// <summary>
	/// True while a white-out transition is running; PlayGameWork keeps calling
	/// DrawWhiteOutAnimation until it is cleared.
	/// </summary>
	private bool isWorkWhiteOutAnimation;

	private int whiteOurAnimationFrame;

	private float beforeSize;

	private float afterSize;

	private float angle;

	/// <summary>
	/// Horizontal position used by DrawCharacterChangeAnimation; 240 is the centre position of the
	/// enemy plane.
	/// </summary>
	private float cardX = 240f;

	private float cardMoveX = 25f;

	private float playerCursorWidth = 72f;

	private float nowScale = 3f;

	/// <summary>
	/// Percent used in place of the judged one when isPercentDebug is true.
	/// </summary>
	private int debugPercent = 74;

	private GameObject fpsLabel;

	/// <summary>
	/// Counts calls to DrawFps from 1 to Fps; nowTime and lastTime are Environment.TickCount
	/// readings in milliseconds.
	/// </summary>
	private int fpsCount = 1;

	private long nowTime;

	private long lastTime;

	private int beforeFps;

	/// <summary>
	/// countUpTime minus now; it is positive while waiting and becomes negative once the next play
	/// is overdue.
	/// </summary>
	private TimeSpan showTime;

	/// <summary>
	/// While true, UpdateCountUpTime returns at once and the play timer is frozen.
	/// </summary>
	private bool isMovingNext;

	/// <summary>
	/// Moment the next play is granted, parsed from the string that saveDataManager stores.
	/// </summary>
	private DateTime countUpTime;

	private GameObject Minutes;

	private GameObject Seconds;

	/// <summary>
	/// One play icon per possible play; index i is lit while i &lt; gameCount.
	/// </summary>
	private GameObject[] timeToggle = new GameObject[MaxGameCount];

	/// <summary>
	/// One-based round number; enemyId[roundCount - 1] is the current enemy, and a normal run ends
	/// after round 10.
	/// </summary>
	private int roundCount = 1;

	/// <summary>
	/// Chooses between the two frame scripts in DrawWhiteOutAnimation.
	/// </summary>
	private enum WhiteOutAnimePattern
	{
		/// <summary>
		/// 白抜けから出現するパターン
		/// </summary>
		Open,
		/// <summary>
		/// 白抜けしながらキャラチェンジするパターン
		/// </summary>
		Change

	}

	private void Start ()
	{
		// All timing below is per frame, so this rate sets the speed of every animation.
		Application.targetFrameRate = Fps;
		this.gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();
		this.gameContext.ResetCamera (GameObject.Find ("Main Camera").camera);
		this.sound = GameObject.Find ("Sound").GetComponent<Sound> ();
		this.sound.SetBgm (Sound.BgmName.PLAY);
		this.sound.PlayBgm ();

		// isGamePlaying is false for a fresh run, so a new lottery and new state are made;
		// otherwise a run was interrupted by another screen and its state is restored from
		// playData.temporary.
		if (!this.gameContext.playData.isGamePlaying) {
			this.gameContext.playData.isGamePlaying = true;
			this.score = 0;
			this.enemyId = new Lottery (this.gameContext).GetLotResult (this.gameContext);
			// The line-creation list takes priority over the perfect-line check when both flags
			// are set.
			if (isLineCreateDebug){
				this.enemyId = createLineIds;
			} else if (isPerfectLineCheckFlag){
				this.perfectLineCheckIds = new int[96];
				for(int i = 0; i < 96 ; i++){
					perfectLineCheckIds[i] = i;
				}
				this.enemyId = perfectLineCheckIds;
			}
			this.gameState = GameState.Start;
			this.getCardIdList = new List<int> ();

			this.effectObjectList = new List<GameObject>();

			this.judgmentManager = new JudgmentManager ();

			// Three digits are enough for a percent up to 100.
			this.percentNumberLabel = NumberLabelFactory.Create (this.gameContext.GetSetPoint (180f, 400f, 0.91f), 3, NumberLabelFactory.ReadNumberTexturesForPath ("Texture/Number/1100percent/"));
			this.percentNumberLabel.GetComponent<NumberLabel> ().SetParams (180f, 400f, 80f, 80f, -22f);
			this.percentNumberLabel.GetComponent<NumberLabel> ().SetVisibility (false);
			this.percentNumberLabel.transform.parent=this.gameObject.transform;

			this.animationPlane = new PlaneController ();
			this.animationPlane.Init (null, "Shader/MyTransparentDiffuse", new Vector3 (0f, 0f, GameLayer.Anime), base.gameObject, false);
			this.animationPlane.SetSize (350f, 150f);
			this.animationPlane.SetVisibility (false);

			this.animationEffectPlane = new PlaneController ();
			this.animationEffectPlane.Init (null, "Shader/MyTransparentDiffuse", new Vector3 (0f, 0f, GameLayer.Anime), base.gameObject, false);
			this.animationEffectPlane.SetSize (350f, 150f);
			this.animationEffectPlane.SetVisibility (false);

		} else {
			// LoadState restores drawPercent, percent and the rest before the label below is given
			// a value.
			LoadState();
			this.percentNumberLabel = NumberLabelFactory.Create (this.gameContext.GetSetPoint (180f, 400f, 0.91f), 3, NumberLabelFactory.ReadNumberTexturesForPath ("Texture/Number/1100percent/"));
			this.percentNumberLabel.GetComponent<NumberLabel> ().SetParams (180f, 400f, 80f, 80f, -22f);
			this.percentNumberLabel.GetComponent<NumberLabel> ().SetVisibility (this.gameContext.playData.temporary.percentNumberLabelVisibility);
			// DrawScoreEffect adds 7.3 past the target before it switches state, so a saved
			// drawPercent can exceed percent, for example 80.3 against 80; clamping keeps the
			// resumed label from showing more than the result.
			if(this.drawPercent > this.percent){
				this.drawPercent = this.percent;
			}
			this.percentNumberLabel.GetComponent<NumberLabel> ().ChangeValue ((int)this.drawPercent);
			this.percentNumberLabel.transform.parent=this.gameObject.transform;

			this.animationPlane = new PlaneController ();
			this.animationPlane.Init (null, "Shader/MyTransparentDiffuse", new Vector3 (0f, 0f, GameLayer.Anime), base.gameObject, false);
			this.animationPlane.SetSize (350f, 150f);
			this.animationPlane.SetVisibility (false);
			this.animationEffectPlane = new PlaneController ();
			this.animationEffectPlane.Init (null, "Shader/MyTransparentDiffuse", new Vector3 (0f, 0f, GameLayer.Anime), base.gameObject, false);
			this.animationEffectPlane.SetSize (350f, 150f);
			this.animationEffectPlane.SetVisibility (false);

		}

		// The model line planes start with zero width and alpha 0, so nothing shows until a round
		// lays them out.
		this.enemyPerfectLinePlane = new PlaneController();
		this.enemyPerfectLinePlane.Init(null,"Shader/MyTransparentDiffuse",new Vector3(0f,0f,GameLayer.EnemyPerfectLine),base.gameObject,false);
		this.enemyPerfectLinePlane.SetSize(0f,23f);
		this.enemyPerfectLinePlane.SetTexture(Resources.Load("Texture/1100_flick_line_pink_center") as Texture2D);
		this.enemyPerfectLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.enemyPerfectLinePlaneLeft = new PlaneController();
		this.enemyPerfectLinePlaneLeft.Init(null,"Shader/MyTransparentDiffuse",new Vector3(0f,0f,GameLayer.EnemyPerfectLine),base.gameObject,false);
		this.enemyPerfectLinePlaneLeft.SetSize(0f,23f);
		this.enemyPerfectLinePlaneLeft.SetTexture(Resources.Load("Texture/1100_flick_line_pink_left") as Texture2D);
		this.enemyPerfectLinePlaneLeft.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.enemyPerfectLinePlaneRight = new PlaneController();
		this.enemyPerfectLinePlaneRight.Init(null,"Shader/MyTransparentDiffuse",new Vector3(0f,0f,GameLayer.EnemyPerfectLine),base.gameObject,false);
		this.enemyPerfectLinePlaneRight.SetSize(0f,23f);
		this.enemyPerfectLinePlaneRight.SetTexture(Resources.Load("Texture/1100_flick_line_pink_right") as Texture2D);
		this.enemyPerfectLinePlaneRight.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		// Parenting the three planes to one object lets the line be positioned and rotated as a
		// unit in DrawEnemyPerfectLineForPlane.
		this.enemyGirlMasterObject = new GameObject("enemyGirlMasterObject");
		this.enemyPerfectLinePlane.plane.transform.parent = this.enemyGirlMasterObject.transform;
		this.enemyPerfectLinePlaneLeft.plane.transform.parent = this.enemyGirlMasterObject.transform;
		this.enemyPerfectLinePlaneRight.plane.transform.parent = this.enemyGirlMasterObject.transform;

		this.playerLinePlane = new PlaneController();
		this.playerLinePlane.Init(null,"Shader/MyTransparentDiffuse",new Vector3(0f,0f,GameLayer.PlayerLine),base.gameObject,false);
		this.playerLinePlane.SetSize(0f,23f);
		this.playerLinePlane.SetTexture(Resources.Load("Texture/1100_flick_line_green_2") as Texture2D);
		this.playerLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		//----------------------------
		//ゲーム用タイマー
		//----------------------------
		this.InitTimeLabel ();
		// InitTimeLabel has just loaded countUpTime; it is read again here from the same save
		// data.
		this.countUpTime = DateTime.Parse (this.gameContext.saveDataManager.LoadCountUpTime ());

		this.InitNumberLabel ();
		GameObject bt1 = new GameObject ("button1");
		bt1.AddComponent<Button>();
		// The two buttons call OnClick1 and OnClick2, which save the round and open the settings
		// or dialog screen.
		bt1.GetComponent<Button>().Init("Texture/1100_btn1","Texture/1100_btn1_on",this.gameContext.GetSetPoint(80f,110.5f,0.5f),base.gameObject,false);
		bt1.guiTexture.pixelInset = this.gameContext.GetResizeRect(141f,51f);
		bt1.GetComponent<Button>().OnClick += this.OnClick1;
		bt1.transform.parent=this.transform;

		GameObject bt2 = new GameObject ("button2");
		bt2.AddComponent<Button>();
		bt2.GetComponent<Button>().Init("Texture/1100_btn2","Texture/1100_btn2_1",this.gameContext.GetSetPoint(400f,110.5f,0.5f),base.gameObject,false);
		bt2.guiTexture.pixelInset = this.gameContext.GetResizeRect(141f,51f);
		bt2.GetComponent<Button>().OnClick += this.OnClick2;
		bt2.transform.parent=this.transform;

		this.enemyGirlCharacterPlane = new PlaneController();
		this.enemyGirlCharacterPlane.Init("Texture/background", "Shader/SilPlusBack", new Vector3(240f, 398f, GameLayer.EnemyCharacter), base.gameObject, false);
		this.enemyGirlCharacterPlane.SetSize(400f, 600f);
		// The enemy texture needs enemyId, which both branches above have set by this point.
		this.enemyGirlCharacterPlane.SetTexture(GetEnemyTexture(enemyId[roundCount - 1]));

		this.enemyGirlbackGround = new PlaneController();
		this.enemyGirlbackGround.Init ("Texture/1100_bg2", "Shader/BlendAlpha", new Vector3 (240f, 398f, GameLayer.EnemyBlend), base.gameObject, false);
		this.enemyGirlbackGround.SetSize(400f, 600f);

		this.whiteOutAnimationPlane = new PlaneController ();
		this.whiteOutAnimationPlane.Init (null, "Shader/MyTransparentDiffuse", new Vector3 (240f, 398f, GameLayer.WhiteOut), base.gameObject, false);
		this.whiteOutAnimationPlane.SetSize (400f, 600f);
		this.whiteOutAnimationPlane.SetColor (new Color (1.0f, 1.0f, 1.0f, 0.0f));


		this.comboCountAnimationPlane = new PlaneController();
		this.comboCountAnimationPlane.Init(null,"Shader/MyTransparentDiffuse",new Vector3(240f,398f,GameLayer.Combo),base.gameObject,false);
		this.comboCountAnimationPlane.SetSize(97.5f,120f);
		this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.comboPlane = new PlaneController();
		this.comboPlane.Init("Texture/1100_combo","Shader/MyTransparentDiffuse",new Vector3(240f + 50f,398f + 200f,GameLayer.ComboText),base.gameObject,false);
		this.comboPlane.SetSize(317f,120f);
		this.comboPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.CreateYajirushi ();
		this.playerCursor = new GameObject("texture2");
		this.playerCursor.AddComponent<TextureController>();
		// Created at (-999, -999) so the cursor starts outside the visible area.
		this.playerCursor.GetComponent<TextureController>().Init("Texture/1100_flick_white_light",this.gameContext.GetSetPoint(-999f,-999f,0.9f),base.gameObject);
		this.playerCursor.GetComponent<TextureController>().guiTexture.pixelInset=this.gameContext.GetResizeRect(48f,48f);
		this.playerCursor.transform.parent= base.transform;
		this.roundTogglePlane = new PlaneController();
		this.roundTogglePlane.Init("Texture/1100_stage","Shader/MyUnlitTransparent",new Vector3(457f,584.5f,GameLayer.RoundLamp),base.gameObject,false);
		this.roundTogglePlane.SetSize(35f,35f);
		PlaneController blackBack = new PlaneController();
		blackBack.Init("Texture/1100_bg","Shader/MyUnlitTransparent",new Vector3(240f,360f,GameLayer.Frame),base.gameObject,false);
		blackBack.SetSize(GameContext.BaseWidth, GameContext.BaseHeight);
		blackBack.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		// Signals GameContext that this screen has finished loading; other screens subscribed to
		// SceneLoadComplete react to it.
		this.gameContext.DoSceneLoadComplete ();
		this.isView = true;
		this.gameContext.isEscapeKeyDown = false;
	}

	/// <summary>
	/// The score label has ten digits and starts from the current score, which is nonzero when a
	/// run is resumed.
	/// </summary>
	private void InitNumberLabel () {
		//スコア
		this.ScoreNumberLabel = NumberLabelFactory.Create(this.gameContext.GetSetPoint(360f,701f,0.91f),10,NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/1100_score/"), score);
		this.ScoreNumberLabel.GetComponent<NumberLabel>().SetParams(360f,701f,10.5f ,16.5f,1f);
		//ラウンド数
		this.roundNumberLabel = NumberLabelFactory.Create(this.gameContext.GetSetPoint(120f,190f,0.91f),1,NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/1100score_under/"),10 - roundCount);
		this.roundNumberLabel.GetComponent<NumberLabel>().SetParams(132f,160f,28f,38f,0f);
	}

	/// <summary>
	/// Hides the transient visuals of a round so a new run starts from a clean screen.
	/// </summary>
	public void ResetGameObjectState(){
		this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.percentNumberLabel.GetComponent<NumberLabel> ().SetVisibility (false);
		// The preview only exists after a scoring round that has not yet reached Next.
		if (scorePlusNumberLabel != null) {
			scorePlusNumberLabel.GetComponent<NumberLabel>().Release();
		}

		if (this.plusTexture != null) {
			Destroy (this.plusTexture);
		}

		// Both drawers share alphaControllCounter, so on some calls these hide requests make no
		// change.
		DrawEnemyPerfectLineForPlane (false);
		DrawPlayerLineForPlane(false);

		// 999 selects the reset branch of DrawComboCountAnimation, which shrinks the number to
		// zero size; that method returns early when comboCount is below 2, and then this call has
		// no effect.
		this.comboAnimationFlame = 999;
		DrawComboCountAnimation ();

		if(this.animationPlane.IsVisible()){
			this.animationPlane.SetVisibility(false);
		}

		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}
		if(this.enemyPerfectLinePlane.IsVisible() ){
			this.enemyPerfectLinePlane.SetVisibility(false);
			this.enemyPerfectLinePlaneLeft.SetVisibility(false);
			this.enemyPerfectLinePlaneRight.SetVisibility(false);
		}

	}

	/// <summary>
	/// Starts a fresh run on an already built screen, repeating the new-run part of Start without
	/// recreating planes.
	/// </summary>
	public void InitValues(){
		this.ResetGameObjectState ();
		this.gameContext.playData.isGamePlaying = true;
		this.score = 0;
		this.ScoreNumberLabel.GetComponent<NumberLabel>().Value = this.score;
		this.gameContext.Debug.Log("############################Lottery");
		// The same flag handling as Start, so the line-creation list or the 96-id list replaces
		// the lottery result when its flag is set.
		this.enemyId = new Lottery (this.gameContext).GetLotResult (this.gameContext);
		if (isLineCreateDebug){
			this.enemyId = createLineIds;
		} else if (isPerfectLineCheckFlag){
			this.perfectLineCheckIds = new int[96];
			for(int i = 0; i < 96 ; i++){
				perfectLineCheckIds[i] = i;
			}
			this.enemyId = perfectLineCheckIds;
		}

		this.gameState = GameState.Start;
		this.getCardIdList = new List<int> ();
		this.comboCount = 0;

		this.roundCount = 1;
		this.enemyGirlCharacterPlane.SetTexture(GetEnemyTexture(enemyId[this.roundCount - 1]));
	}

	/// <summary>
	/// Brings this screen back after another screen had it parked by Unload: it restores position,
	/// recreates the labels Unload released, and reloads the round.
	/// </summary>
	public void Load ()
	{
		this.gameCount = this.gameContext.saveDataManager.LoadGameCount ();
		this.countUpTime = DateTime.Parse (this.gameContext.saveDataManager.LoadCountUpTime ());
		// Unload moved the screen to x = 1000; this puts it back.
		base.transform.position = Vector3.zero;

		if (scorePlusNumberLabel != null) {
			scorePlusNumberLabel.GetComponent<NumberLabel>().SetVisibility(true);
		}
		// NumberLabelRelease and TimeRelease null these fields, so a null value here means the
		// labels have to be built again.
		if (this.roundNumberLabel == null) {
			this.InitNumberLabel();
		}
		if (this.Minutes == null) {
			this.InitTimeLabel();
		}

		this.isView = true;
		this.gameContext.isEscapeKeyDown = false;

		// LoadState only restores when isGamePlaying is true, so a finished run keeps its current
		// values.
		this.LoadState ();
		// A swipe in progress cannot be resumed; restarting from Start lays the model line and
		// markers out again for the same round.
		if (this.gameState == GameState.Slash) {
			this.gameState = GameState.Start;
		}
		this.isFirst = true;

		// When no run is active the music is restarted here; during a run it is left as it was.
		if (!this.gameContext.playData.isGamePlaying) {
			this.sound.SetBgm (Sound.BgmName.PLAY);
			this.sound.PlayBgm ();
		}
	}

	/// <summary>
	/// Fields are nulled after release so Load can tell that the labels must be rebuilt.
	/// </summary>
	private void NumberLabelRelease ()
	{
		//画面から消す前にイベントの解除必要
		if (this.ScoreNumberLabel != null) {
			this.ScoreNumberLabel.GetComponent<NumberLabel>().Release ();
			this.ScoreNumberLabel = null;
		}
		if (this.roundNumberLabel != null) {
			this.roundNumberLabel.GetComponent<NumberLabel>().Release ();
			this.roundNumberLabel = null;
		}
	}

	/// <summary>
	/// Minutes and Seconds are created together in InitTimeLabel, so one null check covers both;
	/// the icons are checked through their first entry in the same way.
	/// </summary>
	private void TimeRelease ()
	{
		if (this.Minutes != null) {
			this.Minutes.GetComponent<NumberLabel>().Release ();
			this.Minutes = null;
			this.Seconds.GetComponent<NumberLabel>().Release ();
			this.Seconds = null;
		}
		if(this.timeToggle[0] != null){
			for(int i = 0; i < this.timeToggle.Length; i++){
				Destroy(this.timeToggle[i]);
				this.timeToggle[i] = null;
			}
		}

	}

	/// <summary>
	/// Hides the screen by moving it to x = 1000 instead of destroying it, so Load can show it
	/// again with all planes in place.
	/// </summary>
	public void Unload ()
	{
		base.transform.position = new Vector3 (1000f, 0f, 0f);

		this.DrawEnemyPerfectLineForPlane (false);
		if (this.scorePlusNumberLabel != null) {
			scorePlusNumberLabel.GetComponent<NumberLabel>().SetVisibility(false);
		}

		this.NumberLabelRelease ();
		this.TimeRelease ();
		this.isView = false;
		// Once gameState is Unload, PlayGameWork matches no case, so the round stops even if
		// Update were to run.
		this.gameState = GameState.Unload;
		this.onTouch = false;

		if (this.gameState != GameState.AnimeWork) {
			this.comboAnimationFlame = 999;
			DrawComboCountAnimation();
		}

		// Unload is added to SceneLoadComplete when a new screen is loaded additively; removing it
		// here makes it run once per load.
		this.gameContext.SceneLoadComplete -= Unload;

		if(this.animationPlane.IsVisible()){
			this.animationPlane.SetVisibility(false);
		}
		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}
	}

	/// <summary>
	/// Timers update before the state machine on every visible frame, so play refills keep counting
	/// during a round.
	/// </summary>
	private void Update ()
	{
		if (!this.isView) {
			return;
		}
		this.UpdateTimeToggle ();
		this.UpdateCountUpTime ();
		this.PlayGameWork ();

		if (this.isFirst) {
			this.isFirst = false;
			return;
		}
		// isEscapeKeyDown stops a second dialog from opening until Start or Load clears the flag.
		if (Input.GetKeyUp (KeyCode.Escape) && !this.gameContext.isEscapeKeyDown) {
			this.gameContext.isEscapeKeyDown = true;
			this.OnClick2 ();
		}

	}


	/// <summary>
	/// COMBO演出
	/// </summary>
	private void DrawComboCountAnimation () {
		// Combo numbers only show from a combo of 2; a single success goes from ComboAnime
		// straight to Next.
		if (this.comboCount < 2) {
			return;
		}
		// Keeps the rating animation moving during the combo: animeFrame runs 11 to 28 and then
		// loops through 20 to 28, for example comboAnimationFlame 19 gives 29, which becomes 20 +
		// 19 % 9 = 21.
		this.animeFrame = 10 + this.comboAnimationFlame;
		if (this.animeFrame > 28) {
			this.animeFrame = 20 + (this.comboAnimationFlame % 9);
		}
		this.DrawAnimation (2);
		// Frames 1 to 5 slide the number in from the left at x = -210 + 40 per frame, from -170 up
		// to -10.
		if(this.comboAnimationFlame >= 1 && this.comboAnimationFlame <= 5){
			// A texture has to exist under Texture/Number/1100_combo/ for every combo count that
			// can be reached.
			this.comboCountAnimationPlane.SetTexture(Resources.Load("Texture/Number/1100_combo/"+ this.comboCount.ToString()) as Texture2D);
			this.comboCountAnimationPlane.SetSize(160f,176f);
			this.comboCountAnimationPlane.SetPoint(new Vector3(-210f + this.comboAnimationFlame * 40f ,595f,GameLayer.Combo));
			this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.comboPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
		}else if(this.comboAnimationFlame >= 6 && this.comboAnimationFlame <= 8){
			this.comboCountAnimationPlane.SetTexture(Resources.Load("Texture/Number/1100_combo/"+ this.comboCount.ToString()) as Texture2D);
			this.comboCountAnimationPlane.SetSize(160f + (40f * (this.comboAnimationFlame - 5))  ,176f + (44f * (this.comboAnimationFlame - 5)));
			this.comboCountAnimationPlane.SetPoint(new Vector3(100f,595f,GameLayer.ComboBigSmall));
			this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.comboPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
		}else if(this.comboAnimationFlame > 9 && this.comboAnimationFlame < 11){
			this.comboCountAnimationPlane.SetTexture(Resources.Load("Texture/Number/1100_combo/"+ this.comboCount.ToString()) as Texture2D);
			this.comboCountAnimationPlane.SetSize(160f + (40f *(10 -  this.comboAnimationFlame))  ,176f + (44f *( 10 -  this.comboAnimationFlame)));
			this.comboCountAnimationPlane.SetPoint(new Vector3(100f,595f,GameLayer.ComboBigSmall));
			this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.comboPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
		}else if(this.comboAnimationFlame >= 20 && this.comboAnimationFlame < 999){
			this.comboCountAnimationPlane.SetPoint(new Vector3(100f ,595f,GameLayer.Combo));
			this.comboPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
			this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
			this.gameState = GameState.Next;
		}else if(this.comboAnimationFlame == 999){
			this.comboCountAnimationPlane.SetTexture(Resources.Load("Texture/Number/1100_combo/"+ this.comboCount.ToString()) as Texture2D);
			this.comboCountAnimationPlane.SetSize(0f,0f);
			this.comboCountAnimationPlane.SetPoint(new Vector3(240f ,575f,GameLayer.Combo));
			this.comboCountAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
		}
		// After the reset branch the counter becomes 1000, which matches no branch until the next
		// round sets it back to 1.
		this.comboAnimationFlame++;
	}

	private void PlayGameWork ()
	{
		switch (this.gameState) {
		// Round setup runs for one frame: the model line layout is cleared, the enemy becomes a
		// silhouette, and the white-out flag is set so Next first plays the Open reveal.
		case GameState.Start:
			this.InitEnemyPerfectLine ();
			this.isWorkWhiteOutAnimation = true;
			this.UseEnemySilhouette (true); 
			this.gameState = GameState.Slash;
			VisibleYajirushi();
			SetYajirushiRotate();
			break;
		// These resets repeat every frame while waiting for a swipe, so each round's combo and
		// percent count-up start from the beginning.
		case GameState.Slash:
			this.comboAnimationFlame = 1;
			this.drawPercent=0;
			if (isLineCreateDebug || isPerfectLineCheckFlag) {
				this.UseEnemySilhouette (false);
			}
			this.UpdateRoundToggle ();
			// SlashWork moves gameState to Jurge once a long enough swipe is released.
			this.SlashWork ();
			if(!onTouch && isLineCreateDebug){
				DrawEnemyPerfectLineForPlane(true);
			}
			if(!onTouch && isPerfectLineCheckFlag){
				DrawEnemyPerfectLineForPlane(true);
				this.ScoreNumberLabel.GetComponent<NumberLabel>().ChangeValue(enemyId[roundCount - 1]);
			}
			break;
		// Runs for one frame after the swipe: hides the markers, plays the slash sound and judges
		// the swipe.
		case GameState.Jurge:
			InVisibleYajirushi();
			this.sound.Play (Sound.SoundName.SLASH);
			DrawPlayerLineForPlane(true);
			if(isPerfectLineCheckFlag){
				this.gameState = GameState.Next;
			}else{
				this.Judge ();
				this.gameState = GameState.SlashEffect;
			}
			// Applied after Judge, so it replaces the judged value.
			if ( isPercentDebug ) this.percent = debugPercent;
			break;
		// Shows the percent label for one frame before the count-up starts in Score.
		case GameState.SlashEffect:
			DrawPlayerLineForPlane(true);
			this.percentNumberLabel.GetComponent<NumberLabel>().SetVisibility(true);
			this.gameState = GameState.Score;
			break;
		// DrawScoreEffect moves on to PerfectLine when the count-up reaches percent.
		case GameState.Score:
			DrawPlayerLineForPlane(true);
			this.DrawScoreEffect ();
			break;
		case GameState.PerfectLine:
			DrawPlayerLineForPlane(true);
			this.DrawEnemyPerfectLineAnime();
			break;
		// Runs once per round: it plays the grade sound, updates combo and score, and hands over
		// to AnimeWork from animeFrame 1.
		case GameState.Anime:
			DrawPlayerLineForPlane(true);
			DrawEnemyPerfectLineForPlane(true);
			this.animeFrame = 1;
			this.gameState = GameState.AnimeWork;
			// Vibrates only from 75 percent, and only when the player's vibrator setting is on.
			if(this.percent > 74 && this.gameContext.saveDataManager.LoadVibratorSetting()) {
				Handheld.Vibrate();
			}
			if (this.percent >= 90) {
				if (this.percent >= 100) {
					this.sound.Play (Sound.SoundName.PERFECT);
				}else{
					this.sound.Play (Sound.SoundName.GOOD);
				}
				// A card is collected only at 90 percent or more, and only when its collection
				// flag is not already set.
				if (!this.gameContext.saveDataManager.LoadCollectionFlags () [this.enemyId [this.roundCount - 1]]) {
					this.getCardIdList.Add (this.enemyId [this.roundCount - 1]);
				}
				this.comboCount++;
				// Points grow with accuracy and combo: (5p² + 5p) × 20 × combo with p = percent /
				// 100. At 80 percent with combo 1 this gives (3.2 + 4) × 20 = 144, and at 100
				// percent with combo 3 it gives 10 × 60 = 600.
				int addScore = (int)Math.Round ((((5f * (this.percent * 0.01f) * (this.percent * 0.01f)) + (5f * (this.percent / 100f))) * (this.comboCount * 20f)));
				this.score += addScore;
				if(isPerfectLineCheckFlag){
					this.ScoreNumberLabel.GetComponent<NumberLabel>().ChangeValue (enemyId[roundCount - 1]);
				}else{
					this.ScoreNumberLabel.GetComponent<NumberLabel>().ChangeValue (this.score);
				}
				this.SetPlusScorePreview(addScore);
			} else if (this.percent >= 75) {
				this.sound.Play (Sound.SoundName.GOOD);
				this.comboCount++;
				int addScore = (int)Math.Round ((((5f * (this.percent * 0.01f) * (this.percent * 0.01f)) + (5f * (this.percent / 100f))) * (this.comboCount * 20f)));
				this.score += addScore;
				this.ScoreNumberLabel.GetComponent<NumberLabel>().ChangeValue (this.score);
				this.SetPlusScorePreview(addScore);
			} else {
				this.sound.Play (Sound.SoundName.BAD);
				this.comboCount = 0;
			}
			break;
		case GameState.AnimeWork:
			this.AnimeWork();
			break;
		// With fewer than two successes in a row there is no combo animation, so the rating planes
		// are hidden and the round moves on.
		case GameState.ComboAnime:
			if( this.comboCount < 2 ) {
				this.gameState = GameState.Next;
				if(this.animationPlane.IsVisible()){
					this.animationPlane.SetVisibility(false);
				}
				if(this.animationEffectPlane.IsVisible()){
					this.animationEffectPlane.SetVisibility(false);
				}
			}else {
				DrawComboCountAnimation();
			}
			break;
		// Next first runs the Open white-out for 20 frames, returning each frame; the clean-up
		// below only runs after isWorkWhiteOutAnimation is cleared.
		case GameState.Next:
			DrawPlayerLineForPlane(false);
			DrawEnemyPerfectLineForPlane(false);
			this.percentNumberLabel.GetComponent<NumberLabel>().SetVisibility(false);
			this.percentNumberLabel.GetComponent<NumberLabel>().ChangeValue(0);
			if(this.animationPlane.IsVisible()){
				this.animationPlane.SetVisibility(false);
			}
			if(this.animationEffectPlane.IsVisible()){
				this.animationEffectPlane.SetVisibility(false);
			}
			if (isWorkWhiteOutAnimation) {
				this.DrawWhiteOutAnimation(WhiteOutAnimePattern.Open);
				return;
			}
			this.DrawEnemyPerfectLineForPlane (false);
			// The plus preview is only created on a round of 75 percent or more, so it is only
			// removed then.
			if(this.percent >= 75){
				this.DeletePlusScorePreview();
			}
			// 96 is the number of ids in the perfect-line check list, so that run ends after its
			// last entry.
			if (this.roundCount == 96) {
				this.gameState = GameState.End;
				if(this.animationPlane.IsVisible()){
					this.animationPlane.SetVisibility(false);
				}
				if(this.animationEffectPlane.IsVisible()){
					this.animationEffectPlane.SetVisibility(false);
				}
				return;
			}

			// A normal run ends after its tenth round.
			if (this.roundCount == 10 && ! isPerfectLineCheckFlag) {
				this.gameState = GameState.End;
				if(this.animationPlane.IsVisible()){
					this.animationPlane.SetVisibility(false);
				}
				if(this.animationEffectPlane.IsVisible()){
					this.animationEffectPlane.SetVisibility(false);
				}
			} else {
				// Arms the Change white-out, which moves roundCount forward and loads the next
				// enemy halfway through its frames.
				this.isWorkWhiteOutAnimation = true;
				this.gameState = GameState.NextChara;
				this.comboAnimationFlame = 999;
				DrawComboCountAnimation();
				if(this.animationPlane.IsVisible()){
					this.animationPlane.SetVisibility(false);
				}
				if(this.animationEffectPlane.IsVisible()){
					this.animationEffectPlane.SetVisibility(false);
				}

				this.isKirikae = true;
			}
			return;
		// When the Change white-out finishes, the next round begins from Start.
		case GameState.NextChara:
			DrawPlayerLineForPlane(false);
			DrawEnemyPerfectLineForPlane(false);
			if (this.isWorkWhiteOutAnimation) {
				this.DrawWhiteOutAnimation(WhiteOutAnimePattern.Change);
				return;
			}
			this.gameState = GameState.Start;
			return;
		// Hands the score and card list to playData and opens the card result screen when a card
		// was collected, or the point screen otherwise.
		case GameState.End:
			if(this.animationPlane.IsVisible()){
				this.animationPlane.SetVisibility(false);
			}
			if(this.animationEffectPlane.IsVisible()){
				this.animationEffectPlane.SetVisibility(false);
			}
			this.gameContext.playData.Score = this.score;
			this.gameContext.playData.GetCardIds = this.getCardIdList;

			if (this.gameContext.playData.GetCardIds.Count == 0) {
				GameObject obj = GameObject.Find ("ResultPointScreen");
				// An already loaded result screen is reused and this screen unloads at once;
				// otherwise the scene is loaded additively and Unload runs when SceneLoadComplete
				// fires.
				if (obj != null) {
					obj.GetComponent<ResultPointScreen> ().Load ();
					this.Unload ();
				} else {
					Application.LoadLevelAdditive ("ResultPointScreen");
					this.gameContext.SceneLoadComplete += Unload;
				}
			} else {
				GameObject obj = GameObject.Find ("ResultCardScreen");
				if (obj != null) {
					obj.GetComponent<ResultCardScreen> ().Load ();
					obj.GetComponent<ResultCardScreen> ().InitValues();
					this.Unload ();
				} else {
					Application.LoadLevelAdditive ("ResultCardScreen");
					this.gameContext.SceneLoadComplete += Unload;
				}
			}
			break;
		}
	}
	/// <summary>
	/// The label width follows the digit count of the points, so 144 gets a three-digit label.
	/// </summary>
	private void SetPlusScorePreview(int score){
		//+xxx
		int scoreLength = score.ToString().Length;
		scorePlusNumberLabel = NumberLabelFactory.Create(this.gameContext.GetSetPoint(390f,675f,0.91f),scoreLength,NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/1100score_under/"));
		scorePlusNumberLabel.GetComponent<NumberLabel>().SetParams(390f,657f,24f,36f,1f);
		scorePlusNumberLabel.GetComponent<NumberLabel>().Value = score;
		
		
		//プラス記号
		this.plusTexture = new GameObject("plusTexture");
		this.plusTexture.AddComponent<TextureController>();
		this.plusTexture.GetComponent<TextureController>().Init("Texture/Number/1100score_under/plus",this.gameContext.GetSetPoint(366f,657f,1f),base.gameObject);
		this.plusTexture.GetComponent<TextureController>().guiTexture.pixelInset=this.gameContext.GetResizeRect(24f,36f);
		this.plusTexture.transform.parent=base.transform;
	}
	/// <summary>
	/// Both objects must exist here; PlayGameWork only calls this on a round of 75 percent or more,
	/// after SetPlusScorePreview has created them.
	/// </summary>
	private void DeletePlusScorePreview () {
		this.scorePlusNumberLabel.GetComponent<NumberLabel>().Release ();

		this.plusTexture.guiTexture.texture=null;
		Destroy (this.plusTexture);
		this.scorePlusNumberLabel = null;
		this.plusTexture = null;
	}

	/// <summary>
	/// キャラチェンジ白抜き演出ではなくキャラがスライドしていくように見せるひつよう亜演出
	/// </summary>
	private void DrawCharacterChangeAnimation () {
		// Slides the enemy left from x = 240 with a growing step, swaps the texture off screen,
		// then brings it back from x = 790 with a shrinking step until it reaches x = 240.
		this.enemyGirlCharacterPlane.SetPoint (new Vector3 (this.cardX, 398f, this.enemyGirlCharacterPlane.GetPoint ().z));

		// At the restart position the round moves forward and the next enemy's texture is set
		// before it slides in.
		if (this.cardX == 790) {

			this.roundCount ++;
			this.enemyGirlCharacterPlane.SetTexture(GetEnemyTexture(enemyId[this.roundCount - 1]));
			this.enemyGirlCharacterPlane.SetPoint (new Vector3 (this.cardX, 398f, this.enemyGirlCharacterPlane.GetPoint ().z));
		}
		this.cardX -= this.cardMoveX;
		// Inside the visible range each frame adds 25 to the step, so the first frames move by 25,
		// 50, 75 and so on.
		if(this.enemyGirlCharacterPlane.GetPoint().x > -239f && this.enemyGirlCharacterPlane.GetPoint().x < 241f){
			this.cardMoveX += 25f;
		}else if(cardX < -238f){
			this.enemyGirlCharacterPlane.SetTexture(GetEnemyTexture(enemyId[this.roundCount - 1]));
			this.enemyGirlCharacterPlane.SetPoint (new Vector3 (this.cardX, 398f, this.enemyGirlCharacterPlane.GetPoint ().z));
			this.cardX =  790;

			this.UseEnemySilhouette (true);
		}else if( cardX > 240 ){
			this.cardMoveX -= 25f;
		}else if(cardX == 240){
			this.gameState = GameState.Start;
			this.enemyGirlCharacterPlane.SetPoint (new Vector3 (this.cardX, 398f, this.enemyGirlCharacterPlane.GetPoint ().z));
			this.cardMoveX = 25f;
		}
	}

	/// <summary>
	/// True selects the silhouette pair of shaders and false the plain pair; the returned value is
	/// always false.
	/// </summary>
	private bool UseEnemySilhouette (bool isUseSilhouette) {
		if (isUseSilhouette == false) {
			this.enemyGirlCharacterPlane.SetShader(Resources.Load("Shader/MyTransparent") as Shader,false,false);
			this.enemyGirlbackGround.SetShader (Shader.Find ("Diffuse"), false, false);
		}else if (isUseSilhouette == true) {
			this.enemyGirlCharacterPlane.SetShader(Resources.Load("Shader/SilPlusBack") as Shader,false,false);
			this.enemyGirlbackGround.SetShader (Resources.Load ("Shader/BlendAdd") as Shader, false, false);
		}
		return false;
	}

	/// <summary>
	/// Runs every frame in Slash: it moves the cursor and player line with the finger and, on
	/// release, checks the swipe length.
	/// </summary>
	private void SlashWork ()
	{
		//スラッシュカーソル
		if(this.onTouch){
			// Converts pixels to base-screen units: x is scaled by BaseWidth / Screen.width and
			// then reduced by Screen.width / BaseWidth, and y is scaled by BaseHeight /
			// Screen.height.
			this.playerCursor.transform.position=this.gameContext.GetSetPoint(Input.mousePosition.x / Screen.width * GameContext.BaseWidth - ( Screen.width / (float)GameContext.BaseWidth) ,Input.mousePosition.y / Screen.height * GameContext.BaseHeight,0.91f);
			this.playerCursor.GetComponent<TextureController>().guiTexture.pixelInset=this.gameContext.GetResizeRect(this.playerCursorWidth,this.playerCursorWidth);
			this.endFlickPosition = Input.mousePosition;
			this.DrawPlayerLineForPlane(true);
		}else{
			this.playerCursor.transform.position = this.gameContext.GetSetPoint(-999f , -999f , 0.9f);
			this.playerCursor.GetComponent<TextureController>().guiTexture.pixelInset = this.gameContext.GetResizeRect(this.playerCursorWidth * (Screen.width / (float)GameContext.BaseWidth) , this.playerCursorWidth * (Screen.width / (float)GameContext.BaseWidth));
			this.DrawPlayerLineForPlane(false);
		}

		// On the press frame GetMouseButton is also true, so the order of these else-if checks
		// makes the press frame record the start point.
		if (Input.GetMouseButtonDown (0)) {
			this.startFlickPosition = Input.mousePosition;
			this.endFlickPosition = Input.mousePosition;
			this.onTouch = true;

			// 斬!
			this.DrawPlayerLineForPlane(true);

		} else if (Input.GetMouseButton (0)) {
			this.endFlickPosition = Input.mousePosition;
			this.onTouch = true;
			this.DrawPlayerLineForPlane(true);
		} else if (Input.GetMouseButtonUp (0)) {
			this.onTouch = false;
			this.DrawPlayerLineForPlane(false);
			this.endFlickPosition = Input.mousePosition;
			// Minimum swipe is a fifth of the screen width measured as |dx| + |dy| in pixels; on a
			// 720-pixel-wide screen anything under 144 is discarded and the round stays in Slash.
			if( Math.Abs (this.startFlickPosition.x - this.endFlickPosition.x) + Math.Abs (this.startFlickPosition.y - this.endFlickPosition.y) < Screen.width / 5f){
				this.DrawPlayerLineForPlane(false);
				return;
			}
			this.endFlickPosition = Input.mousePosition;
			this.DrawPlayerLineForPlane(true);
			this.gameState = GameState.Jurge;
			if( isLineCreateDebug || isPerfectLineCheckFlag ){
				// Logs the start and end points in base units together with the current enemy id.
				int	x = (int)(this.startFlickPosition.x / Screen.width * GameContext.BaseWidth);
				int	y = (int)(this.startFlickPosition.y / Screen.height * GameContext.BaseHeight);
				int	ex = (int)(this.endFlickPosition.x / Screen.width * GameContext.BaseWidth);
				int	ey = (int)(this.endFlickPosition.y / Screen.height * GameContext.BaseHeight);
				this.gameContext.Debug.Log("#$#$#$# EnemyGudgeLineCreate {" + x + "f, " + y + "f, " + ex + "f," + ey + "f,}, //Enemy NO." +  enemyId[roundCount - 1]);
			}
			this.playerCursor.transform.position = this.gameContext.GetSetPoint(-999f , -999f , 0.9f);
			// moveX and moveY split the swipe into 20 equal steps from the start point;
			// effectPosition holds that start point.
			this.effectPosition = this.startFlickPosition;
			this.moveX=Math.Abs(this.startFlickPosition.x - this.endFlickPosition.x) / 20f;
			this.moveY=Math.Abs(this.startFlickPosition.y - this.endFlickPosition.y) / 20f;
			if(this.startFlickPosition.x > this.endFlickPosition.x){
				this.moveX = -this.moveX;
			}
			if(this.startFlickPosition.y > this.endFlickPosition.y){
				this.moveY = -this.moveY;
			}
		}
	}

	private void Judge ()
	{
		// Uses the current enemy's id and the swipe start and end in screen pixels.
		this.percent = this.judgmentManager.GetAccuracyRate (this.gameContext, this.enemyId [this.roundCount - 1], this.startFlickPosition, this.endFlickPosition);
	}

	/// <summary>
	/// Counts the percent label up by 7.3 per frame and shows the exact value once it passes
	/// percent. For 80 it shows 0, 7, 14 … 73, then 80.3 passes 80, so 80 is shown and the model
	/// line fade begins.
	/// </summary>
	private void DrawScoreEffect ()
	{
		if (this.drawPercent > this.percent) {
			this.percentNumberLabel.GetComponent<NumberLabel> ().ChangeValue (this.percent);
			this.gameState = GameState.PerfectLine;
			this.enemyLineAnimeFrame = 0;
		} else {
			this.percentNumberLabel.GetComponent<NumberLabel> ().ChangeValue ((int)this.drawPercent);
			this.drawPercent += 7.3f;
		}
	}

	/// <summary>
	/// Saves the round first, so LoadState can restore it after the settings screen returns through
	/// Load.
	/// </summary>
	private void OnClick1 ()
	{
		this.SaveState ();
		GameObject obj = GameObject.Find ("SettingScreen");
		if (obj != null) {
			obj.GetComponent<SettingScreen> ().Load ();
			this.Unload ();
		} else {
			Application.LoadLevelAdditive ("SettingScreen");
			this.gameContext.SceneLoadComplete += Unload;
		}
	}

	/// <summary>
	/// Also reached from Escape in Update; the round is saved before the dialog screen is opened.
	/// </summary>
	private void OnClick2 ()
	{
		this.SaveState ();
		GameObject obj = GameObject.Find ("GamePlayDialogScreen");
		if (obj != null) {
			obj.GetComponent<GamePlayDialogScreen> ().Load ();
			this.Unload ();
		} else {
			Application.LoadLevelAdditive ("GamePlayDialogScreen");
			this.gameContext.SceneLoadComplete += Unload;
		}
	}

	/// <summary>
	/// Lights the first gameCount icons; with gameCount 2, icons 0 and 1 are on and icon 2 is off.
	/// </summary>
	private void UpdateTimeToggle ()
	{
		for (int i = 0; i < this.timeToggle.Length; i++) {
			if (i < this.gameCount) {
				this.timeToggle [i].GetComponent<ToggleTexture>().isOn = true;
			} else {
				this.timeToggle [i].GetComponent<ToggleTexture>().isOn =false;
			}
		}
	}

	private Texture2D GetEnemyTexture (int cardId) {
		// Zero-pads the id and keeps the last three digits: 7 becomes "007", 45 becomes "045" and
		// 1234 becomes "234".
		string	cardIdStr = ("00" + cardId).Substring(("00" + cardId).Length - 3, 3);
		string	enemyPath = "Texture/Enemy/" + cardIdStr;
		// A preloaded texture from GameContext is used when there is one; otherwise it is loaded
		// from Resources.
		Texture2D ret = gameContext.GetPreloadTexture(enemyPath);
		if (ret)
			return ret;
		return Resources.Load(enemyPath) as Texture2D;
	}

	private void UpdateRoundToggle ()
	{
		// During the perfect-line check the label shows 0 and the lamp stays where it is.
		if( isPerfectLineCheckFlag ){
			this.roundNumberLabel.GetComponent<NumberLabel>().Value = 0f;
		}else{
			this.roundNumberLabel.GetComponent<NumberLabel>().Value = 10 - this.roundCount ;
			// The lamp moves down 31.6 per round, y = 585 - 31.6 × roundCount: 553.4 in round 1
			// and 269 in round 10.
			this.roundTogglePlane.SetPoint(new Vector3(457f , 585f -(this.roundCount * 31.6f) ,GameLayer.RoundLamp));
		}
	}

	/// <summary>
	/// Lays the player line plane on the swipe: centred on the midpoint, as long as the swipe, and
	/// turned to the swipe angle, all scaled from pixels to base units.
	/// </summary>
	private void DrawPlayerLineForPlane (bool isDraw)
	{
		if(this.alphaControllCounter == Int32.MaxValue){
			this.alphaControllCounter = 0;
		}
		// Only 9 of every 12 calls reach this block; on the other calls position, size and colour,
		// including a hide request, stay as they were.
		if( this.alphaControllCounter++ % 12 < 9 ){
			float x = startFlickPosition.x; // 始点のx値
			float y = startFlickPosition.y; // 始点のy値
			float dX = Math.Abs(startFlickPosition.x - endFlickPosition.x);
			float dY = Math.Abs(startFlickPosition.y - endFlickPosition.y);
			float length = (float)Math.Sqrt(dX * dX + dY * dY); // キャラクターの長さを求める

			// 角度を求める
			float diffX = startFlickPosition.x - endFlickPosition.x;
			float diffY = startFlickPosition.y - endFlickPosition.y;
			
			double radian = Math.Atan2(diffY, diffX);
			// The start-minus-end direction is turned into degrees and reflected, so a horizontal
			// swipe to the left or right gives 180 either way.
			double angle = 360 - radian * 180 / Math.PI; // 指が動いた運動角度
			
			if (angle < 0) angle += 360;
			if (angle > 180 ) {angle -= 180;}
			
			//キャラクター座標を中心に
			x = x - ((startFlickPosition.x - endFlickPosition.x) / 2f );
			y = y - ((startFlickPosition.y - endFlickPosition.y) / 2f );
			x = x / Screen.width * GameContext.BaseWidth;
			y = y / Screen.height * GameContext.BaseHeight;
			this.playerLinePlane.SetEulerAngles(90f - (float)angle,270f,90f);
			this.playerLinePlane.SetPoint(new Vector3(x,y,GameLayer.PlayerLine));
			// Length is scaled by width only, so the line keeps base-unit length on screens with a
			// different aspect ratio.
			this.playerLinePlane.SetSize(length  / Screen.width * GameContext.BaseWidth, 23f);
			if ( isDraw ) {
				this.playerLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			}else{
				this.playerLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
			}
		}
	}
	/// <summary>
	/// Shows or hides the model line of the current enemy, laying it out first when isSetPosition
	/// is false; it is gated by the same shared counter as the player line.
	/// </summary>
	private void DrawEnemyPerfectLineForPlane (bool isDraw)
	{
		if(this.alphaControllCounter == Int32.MaxValue){
			this.alphaControllCounter = 0;
		}
		if( this.alphaControllCounter++ % 12 < 9 ){
			// The model points go through the same pixel-to-base scaling as the swipe below.
			Vector3 startPoint 	= judgmentManager.GetStartPoint(enemyId [this.roundCount - 1]);
			Vector3 endPoint 		= judgmentManager.GetEndPoint(enemyId [this.roundCount - 1]);
			float x = startPoint.x; // 始点のx値
			float y = startPoint.y; // 始点のy値
			float dX = Math.Abs(startPoint.x - endPoint.x);
			float dY = Math.Abs(startPoint.y - endPoint.y);
			float length = (float)Math.Sqrt(dX * dX + dY * dY); // キャラクターの長さを求める
			
			// 角度を求める
			float diffX = startPoint.x - endPoint.x;
			float diffY = startPoint.y - endPoint.y;

			double radian = Math.Atan2(diffY, diffX);
			double angle = 360 - radian * 180 / Math.PI; // 指が動いた運動角度

			if (angle < 0) angle += 360;
			if (angle > 180 ) {angle -= 180;}

			//キャラクター座標を中心に
			x = x - ((startPoint.x - endPoint.x) / 2f );
			y = y - ((startPoint.y - endPoint.y) / 2f );
			x = x / Screen.width * GameContext.BaseWidth;
			y = y / Screen.height * GameContext.BaseHeight;

			// The layout runs once per round because Rotate below adds to the current rotation and
			// would accumulate if repeated.
			if(isSetPosition == false){
				this.enemyGirlMasterObject.transform.position = this.gameContext.GetSetPoint(0f,0f,0f);
				this.enemyPerfectLinePlane.SetPoint(new Vector3(x,y,GameLayer.EnemyPerfectLine));
				// The centre strip is the full length minus two end caps of 73.6; for a scaled
				// length of 400 it is 252.8 wide.
				this.enemyPerfectLinePlane.SetSize(length  / Screen.width * GameContext.BaseWidth - (147.2f)  , 73.6f);
				// Cap centres sit half the strip width plus half a cap from the midpoint; for the
				// 400 example that is 126.4 + 36.8 = 163.2.
				float textB = ((length  / Screen.width * GameContext.BaseWidth - (147.2f))/2f) + 36.8f;
				this.enemyPerfectLinePlaneRight.SetPoint(new Vector3(x + textB ,y - 0.5f,GameLayer.EnemyPerfectLine));
				this.enemyPerfectLinePlaneRight.SetSize(73.6f, 73.6f);
				this.enemyPerfectLinePlaneLeft.SetPoint(new Vector3(x - textB ,y + 1f,GameLayer.EnemyPerfectLine));
				this.enemyPerfectLinePlaneLeft.SetSize(73.6f, 73.6f);

				this.isSetPosition = true;
				// Moving all three planes by the centre plane's own position puts the centre plane
				// at the world origin and keeps the caps at their offsets, so rotating the parent
				// turns the line about its centre.
				float posX = this.enemyPerfectLinePlane.plane.transform.position.x;
				float posY = this.enemyPerfectLinePlane.plane.transform.position.y;
				float posZ = this.enemyPerfectLinePlane.plane.transform.position.z;
				this.enemyPerfectLinePlane.plane.transform.position = new Vector3(this.enemyPerfectLinePlane.plane.transform.position.x - posX,
				                                                                 this.enemyPerfectLinePlane.plane.transform.position.y - posY ,
				                                                                 this.enemyPerfectLinePlane.plane.transform.position.z - posZ);
				this.enemyPerfectLinePlaneLeft.plane.transform.position = new Vector3(this.enemyPerfectLinePlaneLeft.plane.transform.position.x - posX,
				                                                                   this.enemyPerfectLinePlaneLeft.plane.transform.position.y - posY ,
				                                                                   this.enemyPerfectLinePlaneLeft.plane.transform.position.z - posZ);
				this.enemyPerfectLinePlaneRight.plane.transform.position = new Vector3(this.enemyPerfectLinePlaneRight.plane.transform.position.x - posX,
					                                                                   this.enemyPerfectLinePlaneRight.plane.transform.position.y - posY ,
					                                                                   this.enemyPerfectLinePlaneRight.plane.transform.position.z - posZ);
				// The parent is then placed at the midpoint, shifted by (-240, -360), and turned
				// by 180 - angle around z.
				this.enemyGirlMasterObject.transform.position = new Vector3(x - 240 ,y - 360 ,GameLayer.EnemyPerfectLine);
				this.enemyGirlMasterObject.transform.Rotate(new Vector3(0f,0f,180f - (float)angle));
			}
			if ( isDraw ) {
				this.enemyPerfectLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
				this.enemyPerfectLinePlaneLeft.SetColor(new Color(1.0f,1.0f,1.0f,1f));
				this.enemyPerfectLinePlaneRight.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			}else{
				this.enemyPerfectLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
				this.enemyPerfectLinePlaneLeft.SetColor(new Color(1.0f,1.0f,1.0f,0f));
				this.enemyPerfectLinePlaneRight.SetColor(new Color(1.0f,1.0f,1.0f,0f));
			}
		}
	}

	/// <summary>
	/// Called from the Start state; zeroing the rotation undoes the Rotate of the previous round
	/// before the next layout.
	/// </summary>
	private void InitEnemyPerfectLine() {
		isSetPosition = false;
		this.enemyGirlMasterObject.transform.position = new Vector3(0f,0f,0f);
		this.enemyGirlMasterObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
	}

	/// <summary>
	/// Same one-time layout as DrawEnemyPerfectLineForPlane, followed by a six-frame fade-in that
	/// is not gated by the shared counter.
	/// </summary>
	private void DrawEnemyPerfectLineAnime(){

		Vector3 startPoint 	= judgmentManager.GetStartPoint(enemyId [this.roundCount - 1]);
		Vector3 endPoint 		= judgmentManager.GetEndPoint(enemyId [this.roundCount - 1]);
		float x = startPoint.x; // 始点のx値
		float y = startPoint.y; // 始点のy値
		float dX = Math.Abs(startPoint.x - endPoint.x);
		float dY = Math.Abs(startPoint.y - endPoint.y);

		//お手本線の長さ
		float length = (float)Math.Sqrt(dX * dX + dY * dY); // キャラクターの長さを求める
		// 角度を求める
		float diffX = startPoint.x - endPoint.x;
		float diffY = startPoint.y - endPoint.y;
		double radian = Math.Atan2(diffY, diffX);
		double angle = 360 - radian * 180 / Math.PI; // 指が動いた運動角度
		if (angle < 0) angle += 360;
		if (angle > 180 ) {angle -= 180;}
		//キャラクター座標を中心に
		x = x - ((startPoint.x - endPoint.x) / 2f );
		y = y - ((startPoint.y - endPoint.y) / 2f );
		x = x / Screen.width * GameContext.BaseWidth;
		y = y / Screen.height * GameContext.BaseHeight;
		if(isSetPosition == false){
			this.enemyGirlMasterObject.transform.position = this.gameContext.GetSetPoint(0f,0f,0f);
			this.enemyPerfectLinePlane.SetPoint(new Vector3(x,y,GameLayer.EnemyPerfectLine));
			this.enemyPerfectLinePlane.SetSize(length  / Screen.width * GameContext.BaseWidth - (147.2f)  , 73.6f);
			float textB = ((length  / Screen.width * GameContext.BaseWidth - (147.2f))/2f) + 36.8f;
			this.enemyPerfectLinePlaneRight.SetPoint(new Vector3(x + textB ,y - 0.5f,GameLayer.EnemyPerfectLine));
			this.enemyPerfectLinePlaneRight.SetSize(73.6f, 73.6f);
			this.enemyPerfectLinePlaneLeft.SetPoint(new Vector3(x - textB ,y + 1f,GameLayer.EnemyPerfectLine));
			this.enemyPerfectLinePlaneLeft.SetSize(73.6f, 73.6f);
			this.isSetPosition = true;
			float posX = this.enemyPerfectLinePlane.plane.transform.position.x;
			float posY = this.enemyPerfectLinePlane.plane.transform.position.y;
			float posZ = this.enemyPerfectLinePlane.plane.transform.position.z;
			this.enemyPerfectLinePlane.plane.transform.position = new Vector3(this.enemyPerfectLinePlane.plane.transform.position.x - posX,
			                                                                 this.enemyPerfectLinePlane.plane.transform.position.y - posY ,
			                                                                 this.enemyPerfectLinePlane.plane.transform.position.z - posZ);
			this.enemyPerfectLinePlaneLeft.plane.transform.position = new Vector3(this.enemyPerfectLinePlaneLeft.plane.transform.position.x - posX,
			                                                                   this.enemyPerfectLinePlaneLeft.plane.transform.position.y - posY ,
			                                                                   this.enemyPerfectLinePlaneLeft.plane.transform.position.z - posZ);
			this.enemyPerfectLinePlaneRight.plane.transform.position = new Vector3(this.enemyPerfectLinePlaneRight.plane.transform.position.x - posX,
				                                                                   this.enemyPerfectLinePlaneRight.plane.transform.position.y - posY ,
				                                                                   this.enemyPerfectLinePlaneRight.plane.transform.position.z - posZ);
			this.enemyGirlMasterObject.transform.position = new Vector3(x - 240 ,y - 360 ,GameLayer.EnemyPerfectLine);
			this.enemyGirlMasterObject.transform.Rotate(new Vector3(0f,0f,180f - (float)angle));
		}
		// Frame 0 leaves the line as it is; frames 1 to 4 set alpha to 0.4, 0.55, 0.7 and 0.85.
		if(this.enemyLineAnimeFrame == 0){
		}else if(this.enemyLineAnimeFrame >= 1 && this.enemyLineAnimeFrame <= 4){
			this.enemyPerfectLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,0.15f * this.enemyLineAnimeFrame + 0.25f));
			this.enemyPerfectLinePlaneLeft.SetColor(new Color(1.0f,1.0f,1.0f,0.15f * this.enemyLineAnimeFrame + 0.25f));
			this.enemyPerfectLinePlaneRight.SetColor(new Color(1.0f,1.0f,1.0f,0.15f * this.enemyLineAnimeFrame + 0.25f));
		}else if(this.enemyLineAnimeFrame == 5){
			this.enemyPerfectLinePlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.enemyPerfectLinePlaneLeft.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.enemyPerfectLinePlaneRight.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			this.gameState = GameState.Anime;
			this.playerCursor.transform.position = this.gameContext.GetSetPoint(-999f , -999f , 0.91f);
		}
		this.enemyLineAnimeFrame++;
	}

	/// <summary>
	/// The counter is advanced before the switch, so the first call handles frame 1.
	/// </summary>
	private void DrawWhiteOutAnimation (WhiteOutAnimePattern whiteOutAnimationPattern) {
		this.isWorkWhiteOutAnimation = true;
		this.whiteOurAnimationFrame ++;
		switch (whiteOutAnimationPattern) {
		case WhiteOutAnimePattern.Open:
			// At the full-white frame the enemy is shown without the silhouette, so the reveal
			// happens behind the white.
			if (this.whiteOurAnimationFrame == 6) {
				this.UseEnemySilhouette(false);
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
			}
			// Frames 1 to 5 fade white in by 0.2 per frame and frames 6 to 11 fade it out,
			// reaching alpha 0 on frame 11.
			if (this.whiteOurAnimationFrame >= 1 && this.whiteOurAnimationFrame <= 5) {
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f, 0.2f * whiteOurAnimationFrame));
			}else if (whiteOurAnimationFrame >= 6 && whiteOurAnimationFrame <= 11) {
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f, 1.0f - 0.2f * (whiteOurAnimationFrame -6)));
			}else if (whiteOurAnimationFrame >= 12 && whiteOurAnimationFrame <=19) {
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
			}else if (whiteOurAnimationFrame == 20) {
				this.isWorkWhiteOutAnimation = false;
				this.whiteOurAnimationFrame = 0;
			}
			break;
		case WhiteOutAnimePattern.Change:
			// Change swaps to the next enemy, as a silhouette, at full white on frame 6.
			if (this.whiteOurAnimationFrame == 6) {
				whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f,1f));
				this.UseEnemySilhouette(true);
				this.roundCount ++;
				this.enemyGirlCharacterPlane.SetTexture(GetEnemyTexture(enemyId[roundCount - 1]));
			}
			if (whiteOurAnimationFrame >= 1 && whiteOurAnimationFrame <= 5) {
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f, 0.2f * whiteOurAnimationFrame));
			}else if (whiteOurAnimationFrame >= 6 && whiteOurAnimationFrame <= 11) {
				this.whiteOutAnimationPlane.SetColor(new Color(1.0f,1.0f,1.0f, 1.0f - 0.2f * (whiteOurAnimationFrame -6)));
			}else if (whiteOurAnimationFrame == 12) {
				this.isWorkWhiteOutAnimation = false;
				this.whiteOurAnimationFrame = 0;
			}
			break;
		}
	}

	/// <summary>
	/// Angle from the swipe start to the current mouse position in degrees, not reduced into 0 to
	/// 180 as the line drawers do.
	/// </summary>
	private float GetPlayerLineAngle ()
	{
		float diffX = (startFlickPosition.x - Input.mousePosition.x);
		float diffY = (startFlickPosition.y - Input.mousePosition.y);

		double radian = Math.Atan2(diffY, diffX);
		double angle = 360 - radian * 180 / Math.PI;

		if (angle < 0) angle += 360;

		return (float)angle;
	}

	/// <summary>
	/// Angle of the finished swipe with a fixed 52-degree offset added.
	/// </summary>
	private float GetSlashEffectAngle()
	{
		float diffX = startFlickPosition.x - endFlickPosition.x;
		float diffY = startFlickPosition.y - endFlickPosition.y;
		
		double radian = Math.Atan2(diffY, diffX);
		
		double angle = (360 - radian * 180 / Math.PI); // 指が動いた運動角度
		angle +=52;
		
		if (angle < 0) angle += 360;

		return (float)angle;
	}

	/// <summary>
	/// The first call only builds the label and takes a timestamp; after that every Fps-th call
	/// computes the rate, for example 15 frames in 1200 ms gives (int)12.5 = 12.
	/// </summary>
	private void DrawFps(){
		if(this.fpsLabel == null){
			this.fpsLabel = NumberLabelFactory.Create (this.gameContext.GetSetPoint (10f, 17f, 0.5f), 2);
			this.fpsLabel.GetComponent<NumberLabel>().SetParams(10f, 17f, 20f, 34f, 0.5f);
			this.nowTime = Environment.TickCount;
		}else
		if (fpsCount++ == Fps) {
			fpsCount = 1;
			this.lastTime = Environment.TickCount;
			int fps = (int)(Fps * 1000f / (this.lastTime - nowTime));
			if(beforeFps != fps){
				this.fpsLabel.GetComponent<NumberLabel>().Value = fps;
			}
			this.nowTime = Environment.TickCount;
		}
	}

	private void UpdateCountUpTime ()
	{
		if (this.isMovingNext) {
			return;
		}
		// With all plays available the timer does not run; countUpTime follows the clock and 00:00
		// is shown.
		if (this.gameCount >= MaxGameCount) {
			this.countUpTime = DateTime.Now;
			this.Minutes.GetComponent<NumberLabel>().Value = 0f;
			this.Seconds.GetComponent<NumberLabel>().Value = 0f;
			return;
		}
		this.showTime = this.countUpTime - DateTime.Now;
		if (this.showTime > TimeSpan.Zero) {
			this.Minutes.GetComponent<NumberLabel>().Value = showTime.Minutes;
			this.Seconds.GetComponent<NumberLabel>().Value = showTime.Seconds;
		} else {
			// Overdue: one play is granted for reaching the deadline and one more for each full
			// AddTime already past it. With AddTime 30 minutes and 70 minutes overdue, the loop
			// runs three times: -70 → -40 → -10, then -10 + 30 > 0 ends it, so three plays are
			// added.
			if (this.gameCount < MaxGameCount) {
				//残り時間がなくなったのでゲーム数回復するための計算。
				while (true) {
					// Entering with gameCount below the cap and adding one per pass means the
					// break above leaves it at the cap at most; the check below handles the normal
					// exit.
					this.gameCount ++;
					// showTime is the overdue time as a negative span; while another AddTime of it
					// has passed, another play is due.
					if (this.showTime + this.gameContext.saveDataManager.AddTime <= TimeSpan.Zero) {
						this.showTime += this.gameContext.saveDataManager.AddTime;
					}else{
						//1ゲームも満たしていない残り時間の処理
						break;
					}
					if (this.gameCount >= MaxGameCount) {
						if (this.gameCount > MaxGameCount) {
							this.gameCount = MaxGameCount;
						}
						break;
					}
				}
				// A new deadline of now plus AddTime is only saved while plays are still below the
				// cap; at the cap the next frame pins countUpTime to the current time.
				this.gameContext.saveDataManager.SaveGameCount (this.gameCount);
				if (this.gameCount < MaxGameCount) {
					this.gameContext.saveDataManager.SaveCountUpTime ((DateTime.Now + this.gameContext.saveDataManager.AddTime).ToString ());
				}
				this.countUpTime = DateTime.Parse (this.gameContext.saveDataManager.LoadCountUpTime ());
			} else {
				this.Minutes.GetComponent<NumberLabel>().Value = 0f;
				this.Seconds.GetComponent<NumberLabel>().Value = 0f;
			}
		}
	}

	public void GetCardListClear () {
		this.getCardIdList.Clear ();
	}

	/// <summary>
	/// Reads the play count and deadline, then builds the zero-padded two-digit minute and second
	/// labels and the three play icons, placed 25 units apart starting at x = 15.
	/// </summary>
	private void InitTimeLabel() {
		this.gameCount = this.gameContext.saveDataManager.LoadGameCount ();
		this.countUpTime = DateTime.Parse (this.gameContext.saveDataManager.LoadCountUpTime ());
		//残り時間
		this.Minutes = NumberLabelFactory.Create(this.gameContext.GetSetPoint(113f,700f,0.5f),2,NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/time/"));
		this.Minutes.GetComponent<NumberLabel>().SetParams(113f,705f,8f,12.5f,0.5f);
		this.Minutes.GetComponent<NumberLabel>().IsZeroPadding = true;
		this.Minutes.GetComponent<NumberLabel>().range = 2;
		this.Minutes.GetComponent<NumberLabel>().Value = 0f;
		this.Seconds = NumberLabelFactory.Create(this.gameContext.GetSetPoint(140f,700f,0.5f),2,NumberLabelFactory.ReadNumberTexturesForPath("Texture/Number/time/"));
		this.Seconds.GetComponent<NumberLabel>().SetParams(140f,705f,8f,12.5f,0.5f);
		this.Seconds.GetComponent<NumberLabel>().IsZeroPadding = true;
		this.Seconds.GetComponent<NumberLabel>().range = 2;
		this.Seconds.GetComponent<NumberLabel>().Value = 0f;

		for (int i = 0; i < this.timeToggle.Length; i++) {
			this.timeToggle [i] = new GameObject ("timeToggle" + i);
			this.timeToggle [i].AddComponent<ToggleTexture>();
			this.timeToggle [i].GetComponent<ToggleTexture>().Init("Texture/1000_life1_", "Texture/1000_life2_",this.gameContext.GetSetPoint(15f + i * 25f,702f,0.5f),base.gameObject);
			this.timeToggle [i].guiTexture.pixelInset = this.gameContext.GetResizeRect(29f,25f);
			this.timeToggle [i].transform.parent = base.transform;
		}
	}

	/// <summary>
	/// Copies the round into playData.temporary before another screen opens; LoadState reads the
	/// same fields back, so a new round field has to be added to both. Lists, the id array and
	/// judgmentManager are references, so temporary shares those objects.
	/// </summary>
	private void SaveState ()
	{

		this.gameContext.playData.temporary.enemyId = this.enemyId;
		this.gameContext.playData.temporary.gameState = this.gameState;
		this.gameContext.playData.temporary.getCardIdList = this.getCardIdList;

		this.gameContext.playData.temporary.effectObjectList = this.effectObjectList;

		this.gameContext.playData.temporary.judgmentManager = this.judgmentManager;
		this.gameContext.playData.temporary.beforeSize = this.beforeSize;
		this.gameContext.playData.temporary.nowScale = this.nowScale;
		this.gameContext.playData.temporary.afterSize = this.afterSize;
		this.gameContext.playData.temporary.angle = this.angle;

		this.gameContext.playData.temporary.animeFrame = this.animeFrame;
		this.gameContext.playData.temporary.percent = this.percent;
		this.gameContext.playData.temporary.drawPercent = this.drawPercent;
		this.gameContext.playData.temporary.comboCount = this.comboCount;

		this.gameContext.playData.temporary.moveX = this.moveX;
		this.gameContext.playData.temporary.moveY = this.moveY;
		this.gameContext.playData.temporary.playerCursorWidth = this.playerCursorWidth;
		this.gameContext.playData.temporary.isKirikae = this.isKirikae;
		this.gameContext.playData.temporary.cardX = this.cardX;
		this.gameContext.playData.temporary.cardMoveX = this.cardMoveX;

		this.gameContext.playData.temporary.startFlickPosition = this.startFlickPosition;
		this.gameContext.playData.temporary.endFlickPosition = this.endFlickPosition;

		this.gameContext.playData.temporary.effectPosition = this.effectPosition;

		this.gameContext.playData.temporary.roundCount = this.roundCount;

		this.gameContext.playData.temporary.score = this.score;

		this.gameContext.playData.temporary.whiteOurAnimationFrame = this.whiteOurAnimationFrame;

		// Not restored by LoadState; Start reads it directly when it rebuilds the percent label.
		this.gameContext.playData.temporary.percentNumberLabelVisibility = this.percentNumberLabel.GetComponent<NumberLabel>().Visibility;

		this.gameContext.playData.temporary.isDrawComboAnimation = this.isDrawComboAnimation;
		this.gameContext.playData.temporary.comboAnimationFlame = this.comboAnimationFlame;
	}

	/// <summary>
	/// Restores only while isGamePlaying is true and reports whether it did; the callers shown
	/// ignore the result.
	/// </summary>
	private bool LoadState ()
	{
		if (this.gameContext.playData.isGamePlaying) {

			this.enemyId = this.gameContext.playData.temporary.enemyId;
			this.gameState = this.gameContext.playData.temporary.gameState;
			this.getCardIdList = this.gameContext.playData.temporary.getCardIdList;

			this.effectObjectList = this.gameContext.playData.temporary.effectObjectList;

			this.judgmentManager = this.gameContext.playData.temporary.judgmentManager;

			this.beforeSize = this.gameContext.playData.temporary.beforeSize;
			this.nowScale = this.gameContext.playData.temporary.nowScale;
			this.afterSize = this.gameContext.playData.temporary.afterSize;

			this.angle = this.gameContext.playData.temporary.angle;

			this.animeFrame = this.gameContext.playData.temporary.animeFrame;
			this.percent = this.gameContext.playData.temporary.percent;
			this.drawPercent = this.gameContext.playData.temporary.drawPercent;
			this.comboCount = this.gameContext.playData.temporary.comboCount;

			this.moveX = this.gameContext.playData.temporary.moveX;
			this.moveY = this.gameContext.playData.temporary.moveY;
			this.playerCursorWidth = this.gameContext.playData.temporary.playerCursorWidth;
			this.isKirikae = this.gameContext.playData.temporary.isKirikae;
			this.cardX = this.gameContext.playData.temporary.cardX;
			this.cardMoveX = this.gameContext.playData.temporary.cardMoveX;

			this.startFlickPosition = this.gameContext.playData.temporary.startFlickPosition;
			this.endFlickPosition = this.gameContext.playData.temporary.endFlickPosition;

			this.effectPosition = this.gameContext.playData.temporary.effectPosition;

			this.roundCount = this.gameContext.playData.temporary.roundCount;

			this.score = this.gameContext.playData.temporary.score;

			this.whiteOurAnimationFrame = this.gameContext.playData.temporary.whiteOurAnimationFrame;

			this.isDrawComboAnimation = this.gameContext.playData.temporary.isDrawComboAnimation;
			this.comboAnimationFlame = this.gameContext.playData.temporary.comboAnimationFlame;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Advances the rating animation and keeps the model line shown; with a combo of 2 or more the
	/// combo animation takes over from frame 10.
	/// </summary>
	private void AnimeWork () {
		this.DrawAnimation(2);
		DrawEnemyPerfectLineForPlane(true);
		this.animeFrame ++;
		if(this.percent >= 20 && this.animeFrame >= 10 &&  comboCount > 1) {
			this.gameState = GameState.ComboAnime;
		}
		// Without a combo the rating animation lasts to frame 26 for Bad, to frame 31 for Good and
		// Great, and to frame 30 for Perfect.
		if (this.percent < 75 && this.animeFrame > 25) {
			this.gameState = GameState.ComboAnime;
		} else if (this.percent < 90 && this.animeFrame > 30)  {
			this.gameState = GameState.ComboAnime;
		} else if (this.percent < 100 && this.animeFrame > 30)  {
			this.gameState = GameState.ComboAnime;
		} else if(this.percent == 100 && this.animeFrame > 29){
			this.gameState = GameState.ComboAnime;
		}
	}

	/// <summary>
	/// Selects the animation by the same percent bands used for sound and score.
	/// </summary>
	private void DrawAnimation (int test) {
		if(this.percent < 75) {
			this.DrawAnimationBad ();
		} else if (this.percent < 90) {
			this.DrawAnimationGood();
		} else if (this.percent < 100) {
			this.DrawAnimationGreat ();
		} else {
			this.DrawAnimationPerfect();
		}
	}

	/// <summary>
	/// Bad grows in over frames 1 to 10, shakes for 10 frames, then splits into two halves that
	/// drift apart until frame 25.
	/// </summary>
	private void DrawAnimationBad () {
		Texture2D texture = Resources.Load ("Texture/1100_anime_bad") as Texture2D;
		this.animationPlane.SetPoint(new Vector3 (240f, 505f, this.animationPlane.GetPoint ().z));
		this.animationPlane.SetTexture (texture);

		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}

		//最初に出る時の差分
		if (this.animeFrame >= 1 && this.animeFrame <= 10) {
			// Grows by a tenth per frame, from 50 by 33.3 on frame 1 up to 500 by 333 on frame 10.
			this.animationPlane.SetSize(500f * this.animeFrame / 10f, 333f * this.animeFrame / 10f);
		} else if (this.animeFrame >= 11 && this.animeFrame <= 20) {
			// Odd frames sit 10 units left of centre and even frames 10 units right, giving a
			// shake.
			if (this.animeFrame % 2 == 1) {
				this.animationPlane.SetPoint(new Vector3 (230f, 505f, this.animationPlane.GetPoint ().z));
			} else {
				this.animationPlane.SetPoint(new Vector3 (250f, 505f, this.animationPlane.GetPoint ().z));
			}
			this.animationPlane.SetSize(500f, 333f);
		} else if (this.animeFrame == 21 ) {
			// From frame 21 the picture is split: the effect plane takes the left half and the
			// main plane the right half, and each frame they move further apart.
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (230f, 505f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (270f, 505f, this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		} else if (this.animeFrame == 22 ) {
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (233f, 508f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (267f, 502f ,this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		} else if (this.animeFrame == 23 ) {
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (238f, 513f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (262f, 497f, this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		} else if (this.animeFrame == 24) {
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (245f, 520f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (255f, 490f, this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		} else if (this.animeFrame >= 25) {
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (255f, 530f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (245f, 480f, this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		} else {
			this.animationEffectPlane.SetVisibility(true);
			this.animationEffectPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_left") as Texture2D);
			this.animationPlane.SetTexture(Resources.Load("Texture/1100_anime_bad_right") as Texture2D);
			this.animationEffectPlane.SetPoint(new Vector3 (255f, 530f, this.animationEffectPlane.GetPoint ().z));
			this.animationPlane.SetPoint(new Vector3 (245f, 480f, this.animationPlane.GetPoint ().z));
			this.animationEffectPlane.SetSize(500f, 333f);
			this.animationPlane.SetSize(500f, 333f);
		}

		if (!this.animationPlane.IsVisible()) {
			this.animationPlane.SetVisibility(true);
		}
	}

	private void DrawAnimationGood () {
		Texture2D texture = Resources.Load ("Texture/1100_anime_good") as Texture2D;
		this.animationPlane.SetPoint(new Vector3 (240f, 505f, this.animationPlane.GetPoint ().z));
		this.animationPlane.SetTexture (texture);

		// Good starts large and shrinks over frames 1 to 3, from 875 by 273 to 625 by 195, then
		// stays at 500 by 156.
		if (this.animeFrame >= 1 && this.animeFrame <= 3) {
			this.animationPlane.SetSize(1000f - (this.animeFrame * 125f),312f - (this.animeFrame * 39f));
		} else {
			this.animationPlane.SetSize(500f,156f);
		}
		if (!this.animationPlane.IsVisible()) {
			this.animationPlane.SetVisibility(true);
		}
		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}
		// The light sprite's alpha cycles 0.1, 0.25, 0.4 with animeFrame mod 3.
		if((this.animeFrame % 3) == 1){
			texture = Resources.Load ("Texture/1100_anime_good_light") as Texture2D;
			this.animationEffectPlane.SetTexture(texture);
			this.animationEffectPlane.SetSize(650f,167f);
			this.animationEffectPlane.SetPoint(new Vector3 (240f, 505f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.1f));
		}else if((this.animeFrame % 3) == 2){
			texture = Resources.Load ("Texture/1100_anime_good_light") as Texture2D;
			this.animationEffectPlane.SetTexture(texture);
			this.animationEffectPlane.SetSize(650f,167f);
			this.animationEffectPlane.SetPoint(new Vector3 (240f, 505f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.25f));
		}else if((this.animeFrame %3) == 0){
			texture = Resources.Load ("Texture/1100_anime_good_light") as Texture2D;
			this.animationEffectPlane.SetTexture(texture);
			this.animationEffectPlane.SetSize(650f,167f);
			this.animationEffectPlane.SetPoint(new Vector3 (240f, 505f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.4f));
		}
	}

	private void DrawAnimationGreat () {
		Texture2D texture = Resources.Load ("Texture/1100_anime_great_moji") as Texture2D;
		this.animationPlane.SetPoint(new Vector3 (240f, 505f, this.animationPlane.GetPoint ().z));
		this.animationPlane.SetTexture (texture);
		this.animationPlane.SetEulerAngles(90f,270f,90f);

		// Great shrinks from 2000 by 614 by 189.3 by 69 per frame while turning 45 degrees per
		// frame, reaching 864.2 by 200 on frame 7, then sits at 500 by 184.
		if (this.animeFrame >= 1 && this.animeFrame <= 7) {
			this.animationPlane.SetSize(2000f - ((this.animeFrame - 1) * 189.3f),614f - ((this.animeFrame - 1) * 69f));
			this.animationPlane.SetEulerAngles(90 + (45 * this.animeFrame),270f,90f);
		} else {
			this.animationPlane.SetSize(500f,184f);
		}
		if (!this.animationPlane.IsVisible()) {
			this.animationPlane.SetVisibility(true);
		}
		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}

		// Stars blink in bright-then-dim pairs at three spots: upper left on frames 10, 11, 18,
		// 19, 26 and 27, right on 12, 13, 20 and 21, left on 14, 15, 22 and 23, and upper right on
		// 16, 17, 24 and 25.
		if (this.animeFrame == 10 || this.animeFrame == 18 || this.animeFrame == 26) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (120f, 540f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.7f));
		} else if (this.animeFrame == 11 || this.animeFrame == 19 || this.animeFrame == 27) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (120f, 540f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.3f));
		} else if (this.animeFrame == 12 || this.animeFrame == 20) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 450f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.6f));
		} else if (this.animeFrame == 13 || this.animeFrame == 21) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 450f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.3f));
		} else if (this.animeFrame == 14 || this.animeFrame == 22) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (80f, 450f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.6f));
		} else if (this.animeFrame == 15 || this.animeFrame == 23) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (80f, 450f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.3f));
		} else if (this.animeFrame == 16 || this.animeFrame == 24) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (420f, 540f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.6f));
		} else if (this.animeFrame == 17 || this.animeFrame == 25) {
			texture = Resources.Load ("Texture/1100_anime_great_hosi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (420f, 540f, this.animationEffectPlane.GetPoint ().z));
			this.animationEffectPlane.SetColor(new Color(1.0f,1.0f,1.0f,0.3f));
		}
	}

	private void DrawAnimationPerfect () {
		// Cycles through five textures, so frame 7 loads texture number 3.
		Texture2D texture = Resources.Load ("Texture/1100_anime_perfect" + (this.animeFrame % 5 + 1)) as Texture2D;
		this.animationPlane.SetTexture (texture);
		this.animationPlane.SetPoint (new Vector3 (240f, 465f, this.animationPlane.GetPoint().z));
		// Shrinks from 2.8 times to 1.4 times of 750 by 500 over frames 1 to 8 (2100 by 1400 down
		// to 1050 by 700), then snaps to 500 by 333.
		if (this.animeFrame >= 1 && this.animeFrame <= 8) {
			this.animationPlane.SetSize (750f * (3f - this.animeFrame / 5f), 500f * (3f - this.animeFrame / 5f));
		} else {
			this.animationPlane.SetSize(500f,333f);
		}
		if (!this.animationPlane.IsVisible()) {
			this.animationPlane.SetVisibility(true);
		}
		if(this.animationEffectPlane.IsVisible()){
			this.animationEffectPlane.SetVisibility(false);
		}
		// The firework grows 75, 150, 225, 300 at the left spot on frames 11 to 14 and 21 to 24,
		// and at the right spot on frames 16 to 19 and 26 to 29.
		if (this.animeFrame == 11 || this.animeFrame == 21) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(75f,75f);
			this.animationEffectPlane.SetPoint(new Vector3 (100f, 540f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 12 || this.animeFrame == 22) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (100f, 540f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 13 || this.animeFrame == 23) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(225f,225f);
			this.animationEffectPlane.SetPoint(new Vector3 (100f, 540f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 14 || this.animeFrame == 24) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(300f,300f);
			this.animationEffectPlane.SetPoint(new Vector3 (100f, 540f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		}
		
		if (this.animeFrame == 16 || this.animeFrame == 26) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(75f,75f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 390f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 17 || this.animeFrame == 27) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(150f,150f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 390f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 18 || this.animeFrame == 28) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(225f,225f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 390f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		} else if (this.animeFrame == 19 || this.animeFrame == 29) {
			texture = Resources.Load ("Texture/1100_anime_hanabi") as Texture2D;
			this.animationEffectPlane.SetTexture (texture);
			this.animationEffectPlane.SetSize(300f,300f);
			this.animationEffectPlane.SetPoint(new Vector3 (380f, 390f, this.animationEffectPlane.GetPoint ().z));
			if (!this.animationEffectPlane.IsVisible()) {
				this.animationEffectPlane.SetVisibility(true);
			}
		}
	}

	/// <summary>
	/// Both marker planes are created with alpha 0; VisibleYajirushi and InVisibleYajirushi change
	/// only their z layer.
	/// </summary>
	private void CreateYajirushi(){
		this.yajirushiPlane = new PlaneController();
		this.yajirushiPlane.Init("Texture/1100_yajirushi",
		                         "Shader/MyUnlitTransparent",
		                         new Vector3(374f,623f,GameLayer.Yajirushi),
		                         base.gameObject,
		                         false);
		this.yajirushiPlane.SetSize(64f,79f);
		this.yajirushiPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));

		this.yajirushiWakuPlane = new PlaneController();
		this.yajirushiWakuPlane.Init("Texture/1100_yajirushi_waku",
		                         "Shader/MyUnlitTransparent",
		                         new Vector3(374f,630f,GameLayer.YajirushiWaku),
		                         base.gameObject,
		                         false);
		this.yajirushiWakuPlane.SetSize(83f,94f);
		this.yajirushiWakuPlane.SetColor(new Color(1.0f,1.0f,1.0f,0f));
	}

	/// <summary>
	/// Hides by moving both planes to the YajirushiInVisible layer instead of changing their
	/// visibility.
	/// </summary>
	private void InVisibleYajirushi(){
		this.yajirushiPlane.SetPoint(new Vector3(374f,623f,GameLayer.YajirushiInVisible));
		this.yajirushiWakuPlane.SetPoint(new Vector3(374f,630f,GameLayer.YajirushiInVisible));
	}

	private void VisibleYajirushi(){
		this.yajirushiPlane.SetPoint(new Vector3(374f,623f,GameLayer.Yajirushi));
		this.yajirushiWakuPlane.SetPoint(new Vector3(374f,630f,GameLayer.YajirushiWaku));
	}

	/// <summary>
	/// Turns yajirushiPlane to the nearest of five 45-degree steps of the model line angle.
	/// </summary>
	private void SetYajirushiRotate(){
		Vector3 startPoint 	= judgmentManager.GetStartPoint(enemyId [this.roundCount - 1]);
		Vector3 endPoint 		= judgmentManager.GetEndPoint(enemyId [this.roundCount - 1]);
		float x = startPoint.x; // 始点のx値
		float y = startPoint.y; // 始点のy値
		float dX = Math.Abs(startPoint.x - endPoint.x);
		float dY = Math.Abs(startPoint.y - endPoint.y);
		
		//お手本線の長さ
		float length = (float)Math.Sqrt(dX * dX + dY * dY); // キャラクターの長さを求める
		// 角度を求める
		float diffX = startPoint.x - endPoint.x;
		float diffY = startPoint.y - endPoint.y;
		double radian = Math.Atan2(diffY, diffX);
		double angle = 360 - radian * 180 / Math.PI; // 指が動いた運動角度
		if (angle < 0) angle += 360;
		// The angle can still be above 180 after the first reduction, so the second one brings it
		// into 0 to 180 before the buckets below.
		if (angle > 180 ) {angle -= 180;}
		if (angle > 180 ) {angle -= 180;}

		this.gameContext.Debug.Log("yajirushi radian : " + angle);

		// Buckets, after the 135 added below: 0 to 15 gives 0, 15 to 75 gives 45, 75 to 105 gives
		// 90, 105 to 170 gives 135, and 170 or more gives 180; a horizontal line (180) therefore
		// gives 180.
		if( angle >= 0 && angle < 15 ){
			angle = -135f;
		}else if( angle >= 15  && angle < 75 ){
			angle = -90f;
		}else if( angle >= 75  && angle < 105){
			angle = -45f;
		}else if( angle >= 105 && angle <170 ){
			angle = 00f;
		}else if( angle >= 170 ){
			angle = 45f;
		}
		angle += 135f;

		// 90 - angle - 90 is simply -angle, so the horizontal example sets -180.
		this.yajirushiPlane.SetEulerAngles(90f - (float)angle - 90f,270f,90f);
	}
}
