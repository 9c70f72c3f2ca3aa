/*
 * Draws one GUI texture, parented to a screen object, and raises TouchDown when the left mouse
 * button or a touch is pressed inside the drawn rectangle, except while the context reports an
 * open dialog. Init loads and sizes the texture; Change and Move adjust it later; Release destroys
 * the object and drops its handlers.
 */
using System;
using UnityEngine;

public class TextureController : MonoBehaviour
{
	public Texture2D DefaultTexture;

	private GameContext gameContext;

	public event Action TouchDown;

	public void Init(string defaultTexturePath, Vector3 setPoint, GameObject parent)
	{
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		base.gameObject.AddComponent<GUITexture>();
		Texture2D texture2D = Resources.Load(defaultTexturePath) as Texture2D;
		base.gameObject.guiTexture.texture = texture2D;
		this.DefaultTexture = texture2D;
		base.gameObject.transform.position = setPoint;
		base.gameObject.guiTexture.pixelInset = this.gameContext.GetResizeRect(texture2D.width, texture2D.height);
		// The point is kept relative to the parent, so a screen parked off view by Unload takes its
		// controls along and a Load that builds them before moving back shows them in place.
		base.gameObject.transform.parent = parent.transform;
		base.gameObject.transform.localPosition = setPoint;
		// A zero x and y scale makes pixelInset alone set the drawn size, in pixels.
		base.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
	}

	/// <summary>
	/// Works like the path overload but takes an already loaded texture.
	/// </summary>
	public void Init(Texture2D texture, Vector3 setPoint, GameObject parent)
	{
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		base.gameObject.AddComponent<GUITexture>();
		base.gameObject.guiTexture.texture = texture;
		this.DefaultTexture = texture;
		base.gameObject.transform.position = setPoint;
		base.gameObject.guiTexture.pixelInset = this.gameContext.GetResizeRect(texture.width, texture.height);
		base.gameObject.transform.parent = parent.transform;
		base.gameObject.transform.localPosition = setPoint;
		base.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
	}

	public void Change(Texture2D changeTexture)
	{
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		// A null texture keeps the one currently shown.
		if (changeTexture != null)
		{
			base.gameObject.guiTexture.texture = changeTexture;
		}
	}

	public void Move(Vector3 setPoint)
	{
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		// Sets the world position, unlike Init, which finally sets the position relative to the
		// parent.
		base.gameObject.transform.position = setPoint;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.gameContext.isOpenDialog)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) && this.IsHit() && this.TouchDown != null)
		{
			this.TouchDown();
		}
	}

	protected bool IsHit()
	{
		// The position is a screen fraction converted to pixels, then offset by the inset.
		// Example: x 0.5 on a 480 pixel wide screen with an inset x of -50 gives a left edge at
		// 190.
		Rect rect = new Rect((int)(base.transform.position.x * Screen.width + base.guiTexture.pixelInset.x), (int)(base.transform.position.y * Screen.height + base.guiTexture.pixelInset.y), base.guiTexture.pixelInset.width, base.guiTexture.pixelInset.height);
		return rect.Contains(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
	}

	public void Release()
	{
		// Destroy takes effect at the end of the frame, so the cleanup below still runs.
		UnityEngine.Object.Destroy(base.gameObject);
		if (this.TouchDown != null)
		{
			// Removing the entire invocation list from itself leaves the event null, dropping
			// every handler.
			this.TouchDown -= this.TouchDown;
		}
		if (this.gameContext != null)
		{
			this.gameContext = null;
		}
	}
}
