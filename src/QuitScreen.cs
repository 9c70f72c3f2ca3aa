/*
 * Shuts the game down to the background. Start looks up each known screen root, the ad icon, and
 * the Sound and GameContext objects by name, destroying those that are present along with every
 * object tagged "Number". It then releases unused assets and starts a coroutine that waits one
 * second before asking the Android activity to move its task to the back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class QuitScreen : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
		
				// スプラッシュは破棄
				GameObject g = GameObject.Find ("SplashScreen");
				if (g != null) {
						Destroy (g);
				}
		
		
		
				g = GameObject.Find ("PreLoadResource");
				if (g != null) {
						Destroy (g);
				}
				// ガイド
				g = GameObject.Find ("GuideScreen");
				if (g != null) {
						Destroy (g);
				}
				// 設定
				g = GameObject.Find ("SettingScreen");
				if (g != null) {
						Destroy (g);
				}
				// クレジット
				g = GameObject.Find ("CreditScreen");
				if (g != null) {
						Destroy (g);
				}
				// カード図鑑
				g = GameObject.Find ("CardBookScreen");
				if (g != null) {
						Destroy (g);
				}
				// ゲーム開始
				g = GameObject.Find ("GameStartScreen");
				if (g != null) {
						Destroy (g);
				}
				// ゲームプレイ
				g = GameObject.Find ("GamePlayScreen");
				if (g != null) {
						Destroy (g);
				}
				// ゲームプレイダイアログ
				g = GameObject.Find ("GamePlayDialogScreen");
				if (g != null) {
						Destroy (g);
				}
				// カードリザルト
				g = GameObject.Find ("ResultCardScreen");
				if (g != null) {
						Destroy (g);
				}
				// ポイントリザルト
				g = GameObject.Find ("ResultPointScreen");
				if (g != null) {
						Destroy (g);
				}
				
				
				// 広告アイコンは破棄
				g = GameObject.Find ("AdIcon");
				if (g != null) {
						Destroy (g);
				}
		
				// サウンドは破棄
				g = GameObject.Find ("Sound");
				if (g != null) {
						Destroy (g);
				}
		
				// GameContextは破棄
				g = GameObject.Find ("GameContext");
				if (g != null) {
						Destroy (g);
				}
		


		
				// 数字ラベルをまとめて処理する
				foreach (GameObject g1 in GameObject.FindGameObjectsWithTag("Number")) {
						Destroy (g1);
				}
		
				// Unload
				Resources.UnloadUnusedAssets();
				// The coroutine is started by its name string, so the method has to stay named
				// wait.
				StartCoroutine("wait");
		}
	private System.Collections.IEnumerator wait(){
		yield return new WaitForSeconds(1);
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// moveTaskToBack(true) sends the whole task to the background rather than finishing the
		// activity.
		activity.Call<bool>("moveTaskToBack",true);
	}
		// Update is called once per frame
		void Update ()
		{
		
		}
	void LateUpdate(){
	}
}
