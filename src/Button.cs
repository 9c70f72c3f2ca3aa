using System;
using UnityEngine;

/// <summary>
/// A GUITexture button. It shows the pressed texture while a press that began on it is held, and
/// raises OnClick when that press is released on it. A click plays Sound OK, or CANCEL for a
/// button made with isCancel.
/// </summary>
public class Button : TextureController
{
	public Texture2D PressedTexture;

	public event Action OnClick;

	private bool isCancel;

	private bool isPressed;

	public void Init(string defaultTexturePath, string pressedTexturePath, Vector3 setPoint, GameObject parent, bool isCancel)
	{
		base.Init(defaultTexturePath, setPoint, parent);
		this.PressedTexture = Resources.Load(pressedTexturePath) as Texture2D;
		this.isCancel = isCancel;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0) && base.IsHit())
		{
			this.isPressed = true;
			base.Change(this.PressedTexture);
		}
		if (Input.GetMouseButtonUp(0) && this.isPressed)
		{
			this.isPressed = false;
			base.Change(this.DefaultTexture);
			if (base.IsHit())
			{
				this.Click();
			}
		}
	}

	protected virtual void Click()
	{
		GameObject.Find("Sound").GetComponent<Sound>().Play(this.isCancel ? Sound.SoundName.CANCEL : Sound.SoundName.OK);
		if (this.OnClick != null)
		{
			this.OnClick();
		}
	}

	/// <summary>
	/// Destroys the button and drops its handlers.
	/// </summary>
	public new void Release()
	{
		base.Release();
		this.OnClick = null;
	}
}
