using UnityEngine;

/// <summary>
/// A button with two states: it shows the first texture when on and the second when off, their
/// pressed forms while held. Each click flips the state and its texture before OnClick runs.
/// </summary>
public class ToggleButton : Button
{
	public bool isOn;

	private Texture2D[] textures = new Texture2D[2];

	private Texture2D[] pressedTextures = new Texture2D[2];

	public void Init(string texturePath, string texturePath2, string pressedTexturePath, string pressedTexturePath2, Vector3 setPoint, GameObject parent, bool isOn)
	{
		base.Init(texturePath, pressedTexturePath, setPoint, parent, false);
		this.textures[0] = this.DefaultTexture;
		this.textures[1] = Resources.Load(texturePath2) as Texture2D;
		this.pressedTextures[0] = this.PressedTexture;
		this.pressedTextures[1] = Resources.Load(pressedTexturePath2) as Texture2D;
		this.SetState(isOn);
	}

	protected override void Click()
	{
		this.SetState(!this.isOn);
		base.Click();
	}

	private void SetState(bool isOn)
	{
		this.isOn = isOn;
		this.DefaultTexture = this.textures[isOn ? 0 : 1];
		this.PressedTexture = this.pressedTextures[isOn ? 0 : 1];
		base.Change(this.DefaultTexture);
	}
}
