/*
 * Wraps a Unity plane primitive used as a flat sprite. Init creates it under a parent, picks its
 * material shader and textures from Resources, and sizes it from the texture's pixel size.
 * Positions are given in a screen-like space that maps to world by subtracting 240 from x and 360
 * from y. The class keeps that point and a centered Rect in the same space so TouchDown can
 * hit-test it and raise Click.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour {

	public GameObject plane;
	protected Sound sound;
	/// <summary>
	/// False unless Init is given true; TouchDown ignores input while it is false.
	/// </summary>
	protected bool enableTouch;
	/// <summary>
	/// Hit area centered on point, in the same units as the base resolution, rebuilt only by Init,
	/// SetSize and SetPoint.
	/// </summary>
	protected Rect rect;
	protected Vector3 point;

	public event System.Action Click;

	public void Init(string defaultTexturePath,string defaultShaderPath,Vector3 setBasePoint, GameObject parent, bool enableTouch = false){
		GameContext gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		sound = GameObject.Find ("Sound").GetComponent<Sound>();
		this.enableTouch = enableTouch;

		plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
		//parentにする
		plane.transform.parent = parent.transform;
		MeshRenderer r = plane.GetComponent<MeshRenderer>();
		r.materials=new Material[] { new Material(Shader.Find("Diffuse")) };
		if(defaultShaderPath != null){
			r.materials[0].shader = Resources.Load(defaultShaderPath) as Shader;
			// The paths compare exactly, including case, so only these three strings attach the
			// extra background textures.
			if(defaultShaderPath == "Shader/SilPlusBack"){
				r.materials[0].SetTexture("_BackTex", Resources.Load("Texture/1100_bg2") as Texture2D);
				r.materials[0].SetTexture("_SilTex", Resources.Load("Texture/0200_card") as Texture2D);
			}else if(defaultShaderPath == "shader/SilCardVisble"){
				r.materials[0].SetTexture("_BackTex", Resources.Load("Texture/1100_bg2") as Texture2D);
			}else if(defaultShaderPath == "shader/SilCardInVisible"){
				r.materials[0].SetTexture("_BackTex", Resources.Load("Texture/1100_bg2") as Texture2D);
			}
		}
		if(defaultTexturePath != null){
			r.materials[0].mainTexture = Resources.Load(defaultTexturePath) as Texture2D;
		}
		plane.transform.position = new Vector3(setBasePoint.x - 240, setBasePoint.y - 360,setBasePoint.z);
		plane.transform.eulerAngles = new Vector3(90,180,0);
		if(defaultTexturePath != null){
			// A plane primitive is 10 units across at scale 1, so dividing by 10 gives one world
			// unit per texture pixel: a 200x100 texture gives scale (20, 1, 10).
			plane.transform.localScale = new Vector3(r.materials[0].mainTexture.width/10f,1,r.materials[0].mainTexture.height/10f);
		}
		// Example: base point (240, 360) with that 200x100 texture yields Rect (140, 310, 200,
		// 100) and a world position of (0, 0).
		rect = new Rect(setBasePoint.x-((plane.transform.localScale.x * 10)/2), setBasePoint.y-((plane.transform.localScale.z * 10)/2),plane.transform.localScale.x * 10,plane.transform.localScale.z * 10);
		point = setBasePoint;
		
	}

	public void SetSize(float width, float height){
		plane.transform.localScale = new Vector3(width/10,1,height/10);
		// Keeps point as the center, so the hit area grows or shrinks evenly on both sides.
		rect = new Rect(point.x-(width/2), point.y-(height/2),width,height);
	}

	public void SetPoint(Vector3 point){
		plane.transform.position = new Vector3(point.x - 240, point.y - 360,point.z);
		rect = new Rect(point.x-((plane.transform.localScale.x * 10)/2), point.y-((plane.transform.localScale.z * 10)/2),plane.transform.localScale.x * 10,plane.transform.localScale.z * 10);
		this.point = point;
	}

	public Vector3 GetPoint(){
		// Reverses the offset used by Init and SetPoint, reading the live transform rather than
		// the stored point, so it also reflects SetDepth.
		return new Vector3(plane.transform.position.x + 240, plane.transform.position.y + 360, plane.transform.position.z);
	}

	public void SetDepth(float depth){
		// Only z changes, so point and the hit rect stay as they were.
		plane.transform.position = new Vector3(plane.transform.position.x,plane.transform.position.y,depth);
	}

	public void SetTexture(Texture2D texture){
		plane.GetComponent<MeshRenderer>().materials[0].mainTexture = texture;
	}

	public void SetShader(Shader shader,bool isSil = false  ,bool isCard = false){
		plane.GetComponent<MeshRenderer>().materials[0].shader = shader;
		// isSil is checked first; when both flags are true only the silhouette textures are set.
		if(isSil){
			plane.GetComponent<MeshRenderer>().materials[0].SetTexture("_BackTex", Resources.Load("Texture/1100_bg2") as Texture2D);
			plane.GetComponent<MeshRenderer>().materials[0].SetTexture("_SilTex", Resources.Load("Texture/0200_card") as Texture2D);
		}else if(isCard){
			plane.GetComponent<MeshRenderer>().materials[0].SetTexture("_BackTex", Resources.Load("Texture/background") as Texture2D);
		}
	}

	public void SetColor(Color color){
		plane.renderer.material.color = color;
	}

	public bool IsVisible(){
		// Visibility is read from material alpha, so a SetColor with alpha 0 also counts as
		// hidden.
		return plane.renderer.material.color.a != 0;
	}
	public void SetVisibility(bool visibility){
		if(visibility == true){
			// Showing resets the color to opaque white, discarding an earlier SetColor.
			plane.renderer.material.color = new Color(1,1,1,1);
		}else{
			plane.renderer.material.color = new Color(0,0,0,0);
		}
	}

	public void SetEulerAngles(float angleX,float angleY, float angleZ){
	
		plane.transform.rotation = Quaternion.Euler(angleX, angleY, angleZ);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public virtual void TouchDown(Vector3 mousePosition)
	{
		if(!enableTouch){
			return;
		}
		// Scales screen pixels to the GameContext base resolution so the hit test uses the same
		// units as rect; z is dropped.
		Vector3 mousePos = new Vector3(mousePosition.x / Screen.width * GameContext.BaseWidth, mousePosition.y / Screen.height * GameContext.BaseHeight, 0.0f);
		//タッチされているかどうか
		if (rect.Contains(new Vector2(mousePos.x, mousePos.y)))
		{
			// ボタンがClickされた時の動作
			if (Click != null)Click();
		}
	}
}
