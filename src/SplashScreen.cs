/*
 * Keeps the main camera across scene loads, stretches the splash image to fill the screen and then
 * additively loads the PreLoadResource scene.
 */
using System;
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("Main Camera"));
	}

	private void Start()
	{
		GameObject.Find("splash").guiTexture.pixelInset = new Rect(-(Screen.width / 2), -(Screen.height / 2), Screen.width, Screen.height);
		Application.LoadLevelAdditive("PreLoadResource");
	}

	private void Update()
	{
	}
}
