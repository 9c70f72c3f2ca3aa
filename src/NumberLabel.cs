/*
 * Draws a number as a row of child GameObjects, one GUITexture-backed Number per digit, taking
 * digit images from a ten-texture array supplied by SetNumberTextures. Start builds the row
 * through Init. Each Update applies any value queued by ChangeValue and pushes the texture array
 * to every digit. It then either grows or shrinks the row to match the digit count, or refreshes
 * each digit's value. With IsZeroPadding the row length stays fixed at range and the leading slots
 * show zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberLabel : MonoBehaviour
{

		private GameContext gameContext;
		/// <summary>
		/// Digits come from Value.ToString(), one character per child object, so each character has
		/// to parse with int.Parse as a single digit.
		/// </summary>
		public float Value;
		public float X;
		public float Y;
		public float NumberWidth;
		public float NumberHeight;
		public bool Visibility = true;
		/// <summary>
		/// Child digit objects in left-to-right order; the one at index i sits at X + i *
		/// (NumberWidth + Padding) before conversion by GetSetPoint.
		/// </summary>
		private List<GameObject> NumberTextures;
		private Texture2D[] numberTextures2D;
		/// <summary>
		/// Set by SetVisibility and consumed once by the next Update.
		/// </summary>
		private bool changeVisibilityFlag = false;
		public float Padding = 0;
		public bool IsZeroPadding = false;
		/// <summary>
		/// In zero-padding mode this is the fixed digit count; otherwise Init and Update overwrite
		/// it with the current length of Value.ToString().
		/// </summary>
		public int range = 0; // どの位の位で表示するか


		/// <summary>
		/// Pending value from ChangeValue, paired with changeValueFlag below and applied at the
		/// start of the next Update.
		/// </summary>
		private int nextValue = 0;
		private bool changeValueFlag = false;


		public void SetNumberTextures (Texture2D[] textures)
		{
				numberTextures2D = textures;
		}
		
	
		// Use this for initialization
		void Start ()
		{
				// The scene must contain an object named "GameContext"; its GetSetPoint and
				// GetResizeRect place and size every digit.
				gameContext = GameObject.Find ("GameContext").GetComponent<GameContext> ();
				Init ();
		}
	
		// Update is called once per frame
		void Update ()
		{

				// 表示フラグ切り替え
				if (changeVisibilityFlag) {
						foreach (GameObject g in NumberTextures) {
								// Hiding and showing both mirror each digit through the origin by
								// negating x, y and z, so a second toggle puts it back; the
								// GUITexture itself is not disabled.
								g.transform.position = new Vector3 (g.transform.position.x * -1.0f, g.transform.position.y * -1.0f, g.transform.position.z * -1.0f);
						}
						changeVisibilityFlag = false;
				}
		
				if (changeValueFlag) {
						// A queued ChangeValue replaces any direct write to Value made since;
						// nextValue goes back to 0 after use.
						Value = nextValue;
						nextValue = 0;
						changeValueFlag = false;
				}
		
				foreach (GameObject n in NumberTextures) {
						// The array is re-sent every frame, so a later SetNumberTextures reaches
						// digits that already exist.
						n.GetComponent<Number> ().SetTextures (numberTextures2D);
				}
		
		
				// 数字の桁数に変化があったら、数字オブジェクトを増やす(減らす)
				if (!IsZeroPadding) {
						// Example: Value goes from 42 to 123, so length 3 exceeds the 2 digits and
						// one object is created at index 2 showing 3. The two older digits keep
						// showing 4 and 2 until the next frame, when the lengths match and
						// UpdateNumbers refreshes them.
						if (Value.ToString ().Length != NumberTextures.Count) {
								if (Value.ToString ().Length > NumberTextures.Count) {
										while (Value.ToString().Length != NumberTextures.Count) {
												NumberTextures.Add (CreateNumberTexture (NumberTextures.Count));
										}
								} else {
										while (Value.ToString().Length != NumberTextures.Count) {
												// 消す
												GameObject g = NumberTextures [NumberTextures.Count - 1];
												// Removing from the end keeps the remaining indices
												// aligned with string positions.
												NumberTextures.RemoveAt (NumberTextures.Count - 1);
												Destroy (g);
										}
								}
				
				
								// 範囲を更新する
								range = Value.ToString().Length;
						} else {
								UpdateNumbers ();
						}
			
				} else {
						UpdateNumbers ();
				}
		
		}
	
		/// <summary>
		/// Only whole numbers can be queued here; the new value shows after the next Update.
		/// </summary>
		public void ChangeValue (int value)
		{
				nextValue = value;
				changeValueFlag = true;
		}
	
		private void UpdateNumbers ()
		{
				// 数字を更新する
				if (!IsZeroPadding) {
						for (int i = 0; i<Value.ToString ().Length; i++) {
								NumberTextures [i].GetComponent<Number> ().SetValue (int.Parse (Value.ToString ().Substring (i, 1)));
						}
				} else {
						for (int i = 0; i<Value.ToString().Length; i++) {
								// Digits fill the rightmost slots: with range 5 and Value 42, 4
								// goes to slot 3 and 2 to slot 4, and the loop below zeroes slots
								// 0 to 2.
								NumberTextures [i + range - Value.ToString ().Length].GetComponent<Number> ().SetValue (int.Parse (Value.ToString ().Substring (i, 1)));
						}
			
						for (int i = 0; i<range - Value.ToString().Length; i++) {
								NumberTextures [i].GetComponent<Number> ().SetValue (0);
						}
				}
		}
	
		private void Init ()
		{
		
				#region 初期化
				// Init can rebuild an existing row, so old digit objects are destroyed before the
				// list is replaced.
				if (NumberTextures != null) {
						// 削除
						foreach (GameObject g in NumberTextures) {
								Destroy (g);
						}
			
						NumberTextures.Clear ();
				}
		
				NumberTextures = new List<GameObject> ();
				#endregion
		
				#region 数字を表示する
				if (!IsZeroPadding) {
						range = Value.ToString ().Length;
			
						for (int i = 0; i<range; i++) {
								// 作成
								NumberTextures.Add (CreateNumberTexture (i));
						}
			  
				} else {
						// outVal is the count of leading zero slots; range 4 and Value 7 give 3.
						int outVal = range - Value.ToString ().Length;
			
						for (int i = 0; i<outVal; i++) {
								//作成
								NumberTextures.Add (CreateZeroNumberTexture (i));
						}
			
						for (int i = outVal; i<range; i++) {
								//作成
								NumberTextures.Add (CreateNumberTexture (i));
						}   
			
				}
		
		
				#endregion
	
		
		}
	
		private GameObject CreateZeroNumberTexture (int index)
		{
				// With X 10, NumberWidth 20 and Padding 2, index 3 lands at 10 + 60 + 6 = 76.
				float posX = X + NumberWidth * index + Padding * index;
				float posY = Y;
		
				gameContext.Debug.Log ("position z = " + this.gameObject.transform.position.z);
				GameObject g = new GameObject ("ZeroNumberTexture" + index);
				g.AddComponent<Number> ();
				g.AddComponent<GUITexture> ();
				g.transform.rotation = new Quaternion (0, 0, 0, 0);
				// A zero scale makes a GUITexture take its on-screen size from pixelInset alone,
				// which is set below.
				g.transform.localScale = new Vector3 (0, 0, 0);
				g.transform.position = gameContext.GetSetPoint (posX, posY, this.gameObject.transform.position.z);
				// Whatever depth GetSetPoint returns, z is forced to the label's own z.
				g.transform.position = new Vector3 (g.transform.position.x, g.transform.position.y, this.gameObject.transform.position.z);
				gameContext.Debug.Log ("position z = " + g.transform.position.z);
				g.transform.parent = this.transform;
		
				gameContext.Debug.Log ("position z = " + g.transform.position.z);
				g.guiTexture.pixelInset = gameContext.GetResizeRect (NumberWidth, NumberHeight);
				gameContext.Debug.Log ("position z = " + g.transform.position.z);
		
				return g;
		}
	
		private GameObject CreateNumberTexture (int index)
		{
				float posX = X + NumberWidth * index + Padding * index;
				float posY = Y;
		
				GameObject g = new GameObject ("NumberTexture" + index);
				g.AddComponent<Number> ();
				g.AddComponent<GUITexture> ();
				g.transform.rotation = new Quaternion (0, 0, 0, 0);
				g.transform.localScale = new Vector3 (0, 0, 0);
				g.transform.position = gameContext.GetSetPoint (posX, posY, this.gameObject.transform.position.z);
				g.transform.position = new Vector3 (g.transform.position.x, g.transform.position.y, this.gameObject.transform.position.z);
				g.transform.parent = this.transform;
		
				g.guiTexture.pixelInset = gameContext.GetResizeRect (NumberWidth, NumberHeight);
		
				// The digit is set at creation, using the same right-aligned offset that
				// UpdateNumbers applies in padding mode.
				if (!IsZeroPadding) {
						g.GetComponent<Number> ().SetValue (int.Parse (Value.ToString ().Substring (index, 1)));
				} else {
						if (index >= range - Value.ToString ().Length) {
								g.GetComponent<Number> ().SetValue (int.Parse (Value.ToString ().Substring (index - (range - Value.ToString ().Length), 1)));
						} else {
								g.GetComponent<Number> ().SetValue (0);
						}
				}
				return g;
		}
	
		public void SetParams (float x, float y, float numberWidth, float numberHeight, float padding)
		{
				X = x;
				Y = y;
				Padding = padding;
				NumberWidth = numberWidth;
				NumberHeight = numberHeight;
		}
	
		/// <summary>
		/// Does nothing when the state is unchanged, so each flagged toggle is a real flip of the
		/// mirrored positions.
		/// </summary>
		public void SetVisibility (bool visibility)
		{
				if (Visibility != visibility) {
						Visibility = visibility;
						changeVisibilityFlag = true;
				}
		
		}
	
	
	
		/// <summary>
		/// Destroys the digit children first, then the label object itself.
		/// </summary>
		public void Release ()
		{
		
				foreach (GameObject g in NumberTextures) {
						Destroy (g);
				}
		
				Destroy (gameObject);
		}
	
}
