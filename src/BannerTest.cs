/*
 * Connects a Unity scene to Android-side ad and score plugins through JNI calls. On the first
 * Update it finds the GameContext. It then, on the Android UI thread, builds the icon-ad
 * controller, attaches a banner view pinned to the screen bottom, and initializes the score
 * service. After that, each Update reloads the banner once per minute. Icon data arrives in
 * pieces: GetTitle and GetBitmap fill two dictionaries keyed by icon id, and GetIcon or
 * DoUpdateIcon turn those entries into GUITexture/GUIText objects. Most plugin calls are skipped
 * when running in the Windows editor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BannerTest : MonoBehaviour {

	/// <summary>
	/// Created inside the first Update's UI-thread callback; UpdateBanner and Update's timed reload
	/// dereference it, so they rely on that setup having run.
	/// </summary>
	AndroidJavaObject banner;
	bool isView;
	AndroidJavaObject adIconPlugin;
	GameContext gameContext;
	/// <summary>
	/// Stays false until the first Update performs setup; every later Update takes the timed-reload
	/// branch instead.
	/// </summary>
	bool first;
	private bool firstBitmap;
	/// <summary>
	/// Cached plugin answer to isOpenImobileAd; Update polls the plugin only while this is true, so
	/// it returns to false once the plugin reports the ad closed.
	/// </summary>
	private bool isOpenImobileAd;
	AndroidJavaClass imobilePlugin;
	DateTime nextUpdateTime;

	// 広告
	public event Action UpdateIcon;
	AndroidJavaObject scoreCenter;
	AndroidJavaObject activity;

	public bool isOpen{
		get{
			return isOpenImobileAd;
		}
	}

	private string IMOBILE_PUBLISHER_ID = "YOUR_PUBLISHER_ID";
	private string IMOBILE_MEDIA_ID	= "YOUR_MEDIA_ID";
	private string IMOBILE_SPOT_ID = "YOUR_SPOT_ID";
	int useIconNumber = 4;
	int fontSize = 10;
	/// <summary>
	/// Titles and bitmaps share the icon id as key; GetIcon needs a bitmap entry and a title entry
	/// for the same id.
	/// </summary>
	Dictionary<int, string> titleDic = new Dictionary<int, string>();
	Dictionary<int, byte[]> bitmapDic = new Dictionary<int, byte[]>();
	/// <summary>
	/// One minute between banner reloads.
	/// </summary>
	TimeSpan updatePeriod = new TimeSpan(0,1,0);

	// Use this for initialization
	void Start ()
	{
		if(Application.platform != RuntimePlatform.WindowsEditor){
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			// ライブラリ
			this.imobilePlugin = new AndroidJavaClass("jp.co.lanvivia.Imobile");
			this.imobilePlugin.CallStatic("initImobileAd", this.activity);
		}
		this.isOpenImobileAd = false;

	}

	void Update () {
		if( this.first == false ){
			this.first = true;
			this.nextUpdateTime = DateTime.Now + updatePeriod;
			// Every logging call in the other methods goes through gameContext, so they depend on
			// this lookup having happened on the first frame.
			this.gameContext = GameObject.Find ("GameContext").GetComponent<GameContext>();
			if(Application.platform != RuntimePlatform.WindowsEditor){
				gameContext.Debug.Log( "####### START AD #######" );
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				// adimage
				this.activity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
						this.adIconPlugin = new AndroidJavaObject ("com.example.adiconast.MyController", "YOUR_ADICONAST_MEDIA_CODE" ,this.activity);
						// Registers useIconNumber (4) icon slots before loading starts.
						for(int i=0; i<this.useIconNumber; i++){
							this.adIconPlugin.Call("AddIcon");
						}
						this.adIconPlugin.Call("StartLoading");

					// バナー広告
					AndroidJavaObject adSize = new AndroidJavaObject("com.google.ads.AdSize", 320, 50);
					this.banner = new AndroidJavaObject ("com.google.ads.AdView", this.activity, adSize, "YOUR_AD_UNIT_ID");
					AndroidJavaObject layout = new AndroidJavaObject("android.widget.RelativeLayout", this.activity);
					// -1 is MATCH_PARENT for both width and height, making the container
					// full-screen.
					AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", -1, -1);
					layout.Call("setLayoutParams",layoutParams);
					// The banner height scales with the screen; for example, a 1000-pixel-high
					// screen gives (int)96.0 = 96.
					int bHeight = (int)(0.096f * Screen.height);
					int bMargin = (int)(gameContext.OffsetY * Screen.height);
					gameContext.Debug.Log("bHeight : " + bHeight + " bMargin : " + bMargin);
					AndroidJavaObject adLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", Screen.width, bHeight);
					adLayoutParams.Call("setMargins", 0,0,0,bMargin);
					// Rule 12 is RelativeLayout.ALIGN_PARENT_BOTTOM; together with the bottom
					// margin, the banner sits bMargin pixels above the bottom edge.
					adLayoutParams.Call("addRule",12);
					this.banner.Call("setLayoutParams", adLayoutParams);
					layout.Call("addView", this.banner);
					AndroidJavaObject activityLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", -1, -1);
					this.activity.Call("addContentView", layout, activityLayoutParams);
					AndroidJavaObject adReq = new AndroidJavaObject("com.google.ads.AdRequest");
					this.banner.Call("loadAd", adReq);

					// スコアセンター
					AndroidJavaClass sc = new AndroidJavaClass("jp.maru.scorecenter.ScoreCenter");
					scoreCenter = sc.CallStatic<AndroidJavaObject>("getInstance");
					scoreCenter.Call("initialize", activity);
					scoreCenter.Call("setLogEnable", true);
					scoreCenter.Call("setKeepViewCacheEnable", true);
					string packageName = activity.Call<string>("getPackageName");
					gameContext.Debug.Log("################" + packageName);
					SayHello();
				}));
			}
		}else{
			// Reschedules from the current time, so a late frame shifts all later reloads instead
			// of catching up.
			if(DateTime.Now > this.nextUpdateTime){
				gameContext.Debug.Log( "####### UpdateTime Banner #######" );
				this.nextUpdateTime = DateTime.Now + updatePeriod;
				this.UpdateBanner();
			}
		}

		// ライブラリ
		if( isOpenImobileAd ){
			isOpenImobileAd = 	this.imobilePlugin.CallStatic<bool>("isOpenImobileAd");
		}
	}

	void Awake(){
		// Keeps this object and its plugin references alive across scene loads.
		DontDestroyOnLoad(this);
	}

	// 広告
	public void GetTitle(string title)
	{
		// Expects "title,id", e.g. "Foo,3" stores "Foo" under id 3; input without a comma fails at
		// sp[1], and a non-numeric id makes Parse throw.
		string[] sp = title.Split(',');
		int id = Int32.Parse(sp[1]);
		// A repeated id overwrites the earlier title instead of throwing as Add would.
		if(titleDic.ContainsKey(id)){
			this.titleDic[id] = sp[0];
		}else{
			this.titleDic.Add(id, sp[0]);
		}
		gameContext.Debug.Log( "####### " + sp[0] + " ####### id :" + id );
		// Subscribers are notified after every title, not just the first.
		if (UpdateIcon != null)
		{
			gameContext.Debug.Log("##### UpDateBanner first #####");
			UpdateIcon();
		}else{
			gameContext.Debug.Log("##### UPDATE BANNER NULL !!!!! #####");
		}
	}

	public void GetBitmap(string id)
	{
		if(Application.platform != RuntimePlatform.WindowsEditor){
			int num = Int32.Parse(id);
			if(this.bitmapDic.ContainsKey(num)){
				// Pulls the encoded image bytes for that id from the Java controller, replacing
				// any earlier bitmap.
				this.bitmapDic[num] = this.adIconPlugin.Call<byte[]>("getBitmapArray", num);
			}else{
				this.bitmapDic.Add(num,this.adIconPlugin.Call<byte[]>("getBitmapArray", num));
			}
			gameContext.Debug.Log( "####### GetBitmap ####### id :" + num );
		}
	}

	public GameObject GetIcon(int id)
	{
		// Returns null when no bitmap is stored yet; a bitmap whose title has not arrived throws
		// at titleDic[id].
		if(this.bitmapDic.ContainsKey(id)){
			gameContext.Debug.Log("##### GET ICON #####");
			// The 0x0 size is a placeholder; LoadImage resizes the texture to the decoded image.
			Texture2D tex2D = new Texture2D(0,0);
			tex2D.LoadImage(this.bitmapDic[id]);
			GameObject objIcon = new GameObject("icon" + id);
			objIcon.gameObject.AddComponent<GUITexture>();
			objIcon.guiTexture.texture = tex2D;
			// Zero scale leaves the size entirely to pixelInset, and position (0.5, 0.5) is the
			// viewport centre.
			objIcon.gameObject.transform.localScale = new Vector3(0,0,1);
			objIcon.gameObject.transform.position = new Vector3(0.5f, 0.5f, 1);
			objIcon.guiTexture.pixelInset = gameContext.GetResizeRect(82,82);
			objIcon.gameObject.AddComponent<GUIText>();
			objIcon.guiText.text = titleDic[id];
			objIcon.guiText.anchor = TextAnchor.LowerCenter;
			objIcon.guiText.alignment = TextAlignment.Center;
			// Derives the font size from the inset offset; an x of -41 gives 16.4, truncated to
			// 16.
			objIcon.guiText.fontSize = (int)(objIcon.guiTexture.pixelInset.x / -2.5f);
			Rect rect = gameContext.GetResizeRect(82,82);
			// Places the label below the image; with rect.y = -41 and font 16, the offset y is -41
			// - 24 = -65.
			objIcon.guiText.pixelOffset = new Vector2(0, rect.y - objIcon.guiText.fontSize*1.5f);
			gameContext.Debug.Log("##### fontSize : " + objIcon.guiText.fontSize);
			gameContext.Debug.Log("Bitmap : " + tex2D.width + ":" + tex2D.height);
			return objIcon;
		}
		return null;
	}




	public void SetIcon(int id, int x, int y){
	}

	/// <summary>
	/// Rebuilds the texture and title of an existing icon object in place; both dictionaries must
	/// already hold the id.
	/// </summary>
	public void DoUpdateIcon(GameObject icon, int id){
		if(Application.platform != RuntimePlatform.WindowsEditor){
			Texture2D tex2D = new Texture2D(0,0);
			tex2D.LoadImage(this.bitmapDic[id]);
			icon.guiTexture.texture = tex2D;
			icon.guiTexture.pixelInset = gameContext.GetResizeRect(82,82);
			icon.guiText.text = titleDic[id];
		}
	}

	public void RemoveIcon(int id){
	}

	public void RemoveAllIcon(){
	}

	/// <summary>
	/// Drops every subscriber at once.
	/// </summary>
	public void ClearUpdateIconEvent(){
		this.UpdateIcon = null;
	}

	// スコアセンター
	public void SetScore(int score){
		if(Application.platform != RuntimePlatform.WindowsEditor){
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			gameContext.Debug.Log("******************************" + activity.Call<string>("getPackageName"));

			// The score is posted as a string to a fixed board id.
			scoreCenter.Call("postScore", "jp.co.lanvivia.paislash_scoreboard1", "" + score);
		}
	}

	public void ShowRanking(){
		if(Application.platform != RuntimePlatform.WindowsEditor){
			scoreCenter.Call("show","jp.co.lanvivia.paislash_scoreboard1");
		}
	}

	public void SayHello(){
		if(Application.platform != RuntimePlatform.WindowsEditor){
			scoreCenter.Call("hello");
		}
	}

	public AndroidJavaObject GetActivity(){
		return this.activity;
	}

	public bool IsHit(GameObject button){
		if (button == null) return false;
		if (Input.GetMouseButtonDown(0))
		{
			// Converts the viewport position to pixels and adds the inset; e.g. x 0.5 on an
			// 800-wide screen with inset x -41 gives a left edge of 359.
			var rect = new Rect((int)(button.transform.position.x * Screen.width + button.guiTexture.pixelInset.x),
				(int)(button.transform.position.y * Screen.height + button.guiTexture.pixelInset.y),
				button.guiTexture.pixelInset.width, button.guiTexture.pixelInset.height);

			// This is true only on the frame the left button goes down inside the rectangle.
			return rect.Contains(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
		}
		return false;
	}

	public void Click(int id){
		// Forwards the tap to the Java controller, which handles the icon with that id.
		this.adIconPlugin.Call("sublayerTouched", id);
	}

	public void UpdateBanner(){
		if(Application.platform != RuntimePlatform.WindowsEditor){
			// Reloading touches the Android view, so it is posted to the UI thread.
			this.activity.Call("runOnUiThread", new AndroidJavaRunnable (() => {
				gameContext.Debug.Log( "####### DoUpdateBanner #######" );
				AndroidJavaObject adReq = new AndroidJavaObject("com.google.ads.AdRequest");
				this.banner.Call("loadAd", adReq);
			}));
		}
	}

	// ライブラリ
	public void ShowIMobileAd(){

		// Refreshes the cached flag first and does nothing when the plugin says an ad is already
		// open, so a second call does not open another ad.
		this.isOpenImobileAd = this.imobilePlugin.CallStatic<bool>("isOpenImobileAd");
		if( this.isOpenImobileAd == true ){
			return;
		}

		this.imobilePlugin.CallStatic("openImobileAd", this.activity);
	}

	// 広告ライブラリ
	public void ShowIMobileAdBackKey(){

		this.isOpenImobileAd = this.imobilePlugin.CallStatic<bool>("isOpenImobileAd");
		if( this.isOpenImobileAd == true ){
			return;
		}
		// Same check as ShowIMobileAd, but it opens the back-key variant.
		this.imobilePlugin.CallStatic("openImobileAdBackKey", this.activity);
	}
}
