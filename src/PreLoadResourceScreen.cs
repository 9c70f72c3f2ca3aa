/*
 * Runs the boot sequence: it creates the save data manager and preloads 96 enemy textures into the
 * GameContext cache. It then additively loads the card book and settings scenes, followed by
 * either the guide or the start screen. It hooks SceneLoadComplete once so the splash object is
 * removed when loading finishes, after which Update stops.
 */
using UnityEngine;
using System;

public class PreLoadResourceScreen : MonoBehaviour
{
		
		private GameContext gameContext;
		
		PlaneController[] planes = new PlaneController[6];
		
		private bool isView = true;
	private void Awake(){
		
	}
		// Use this for initialization
		void Start ()
		{
				gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();

				gameContext.Debug.Log ("@@@@@ START @@@@@@");
		
				gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();
				// Every later save and load in this sequence goes through this manager, so it has
				// to exist before the flags are read below.
				gameContext.saveDataManager = new SaveDataManager ("testKey2");

				if (gameContext.isDebug) {
						// プレイ回数
						gameContext.saveDataManager.SaveGameCount (3);
		
				}
		
				
				gameContext.Debug.Log ("@@@@@ END @@@@@@");
		
		
				gameContext.Debug.Log ("@@@@@@ UseMemory Start" + (System.GC.GetTotalMemory (false) / 1024));
				gameContext.Debug.Log ("@@@@@@ UseMemory2 Start" + (UnityEngine.Profiler.usedHeapSize) / (1024 * 1024));
				gameContext.Debug.Log ("@@@@@@ MaxMemory Start" + UnityEngine.SystemInfo.systemMemorySize);
				for (int i = 0; i <96; i++) {
						
						// Left-pads to three digits by keeping the last three characters: 7 gives
						// "007", and 42 gives "042" from "0042".
						string index = ("00" + i).Substring (("00" + i).Length - 3, 3);
						
						string path= "Texture/Enemy/" + index;
						gameContext.PreLoadTextures.Add (path, Resources.Load (path) as Texture2D);
				}
				
				
				gameContext.Debug.Log ("@@@@@@ UseMemory End" + (System.GC.GetTotalMemory (false) / 1024));
				gameContext.Debug.Log ("@@@@@@ UseMemory2 End" + (UnityEngine.Profiler.usedHeapSize) / (1024 * 1024));
				gameContext.Debug.Log ("@@@@@@ MaxMemory End" + UnityEngine.SystemInfo.systemMemorySize);
		
		
		
				
				Application.LoadLevelAdditive ("CardBookScreen");
				Application.LoadLevelAdditive ("SettingScreen");
		
				bool isFirstBoot = gameContext.saveDataManager.LoadFirstBootFlag ();
				bool isNavigatorOn = gameContext.saveDataManager.LoadNavigatorSetting ();
				// Either flag routes to the guide, and the first-boot flag is saved on that path
				// only.
				if (isFirstBoot || isNavigatorOn) {
						gameContext.saveDataManager.SaveFirstBootFlag ();
						Application.LoadLevelAdditive ("GuideScreen");
				} else {
						Application.LoadLevelAdditive ("GameStartScreen");
		
				}
				
				// Unload removes itself from the event, so the splash is destroyed on the first
				// completion only.
				gameContext.SceneLoadComplete += Unload;
		
		}
		
		private void Unload(){
				Destroy(GameObject.Find("splash"));

				gameContext.SceneLoadComplete -= Unload;
				isView = false;
		}
		
		// Update is called once per frame
		void Update ()
		{
	
	
				// Once Unload has run, Update does nothing further.
				if (!isView) {
						return;
				}
		
				if (UnityEngine.Input.GetKeyDown (KeyCode.Escape)) {
						if (!gameContext.isEscapeKeyDown) {
						}
				}
		
		}
}
