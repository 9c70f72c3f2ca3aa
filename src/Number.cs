/*
 * Component that holds an integer Value and a set of digit textures for its GUI texture;
 * SetTextures stores the array and shows the texture at index Value.
 */
using System;
using UnityEngine;

[Serializable]
public class Number : MonoBehaviour
{
	[SerializeField]
	public Texture2D[] Textures;
	[SerializeField]
	public Texture2D MinusTexture;
	[SerializeField]
	public int Value; 
	
	private void Start()
	{
		this.UpDateNumber();
	}
	
	private void Update()
	{
		this.UpDateNumber();
	}
	
	/// <summary>
	/// 表示する数字を更新する
	/// </summary>
	private void UpDateNumber()
	{
	}
	
	/// <summary>
	/// 数値をセットする
	/// </summary>
	/// <param name="value"></param>
	public void SetValue(int value)
	{
		this.Value = value;
	}
	
	/// <summary>
	/// 画像をセットする
	/// </summary>
	/// <param name="textures"></param>
	public void SetTextures(Texture2D[] textures)
	{
		this.Textures = textures;			                    
		// Value is used directly as the array index, so it must lie within the bounds of Textures;
		// SetValue only stores the number.
		guiTexture.texture = Textures[Value];
	}
}
