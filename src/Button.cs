using System;
using UnityEngine;

/// <summary>
/// A GUITexture button. It raises OnClick on the press that begins on it, so that the release lands
/// on the screen that follows, and shows the pressed texture while that press is held. A click plays
/// Sound OK, or CANCEL for a button made with isCancel.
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
			this.Click();
			base.Change(this.PressedTexture);
		}
		if (Input.GetMouseButtonUp(0) && this.isPressed)
		{
			this.isPressed = false;
			base.Change(this.DefaultTexture);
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
