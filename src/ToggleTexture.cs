/*
 * Shows one of two textures on a GUI texture and swaps between them whenever isOn is assigned.
 * Init loads both by resource path, sizes the texture for the screen and parents it the same way
 * TextureController does.
 */
using UnityEngine;

public class ToggleTexture : MonoBehaviour
{
	public Texture2D TextureOn;

	public Texture2D TextureOff;

	private bool _isOn;

	public bool isOn
	{
		get
		{
			return this._isOn;
		}
		set
		{
			this._isOn = value;
			if (value)
			{
				base.guiTexture.texture = this.TextureOn;
			}
			else
			{
				base.guiTexture.texture = this.TextureOff;
			}
		}
	}

	/// <summary>
	/// Shows TextureOn at first, while _isOn stays false until isOn is assigned.
	/// </summary>
	public void Init(string defaultTexturePath, string defaultOffTexturePath, Vector3 setPoint, GameObject parent)
	{
		GameContext gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		base.gameObject.AddComponent<GUITexture>();
		Texture2D texture2D = Resources.Load(defaultTexturePath) as Texture2D;
		base.gameObject.guiTexture.texture = texture2D;
		this.TextureOn = texture2D;
		this.TextureOff = Resources.Load(defaultOffTexturePath) as Texture2D;
		base.gameObject.transform.position = setPoint;
		base.gameObject.guiTexture.pixelInset = gameContext.GetResizeRect(texture2D.width, texture2D.height);
		base.gameObject.transform.parent = parent.transform;
		base.gameObject.transform.localPosition = setPoint;
		// Zero x and y scale leaves the size to pixelInset.
		base.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
