/*
 * Builds NumberLabel GameObjects at a given position, tagged "Number" and given a digit texture
 * array. Fields are set right after AddComponent and before the label's Start runs, so Init first
 * sees the range, padding and Value set here. The overloads that take a range switch the label to
 * zero-padding. The ones without a texture array share one default set, loaded from Resources on
 * first use and kept in a static field for every later label.
 */
using UnityEngine;
public class NumberLabelFactory
{
	
	/// <summary>
	/// Digit i is loaded from this prefix with i appended, giving ten paths.
	/// </summary>
	private static string SampleTexturePath = "Texture/game_number_0";
	/// <summary>
	/// Null until the first default Create; afterwards every default label receives this same
	/// array.
	/// </summary>
	public static Texture2D[] SampleNumberTextures;
	
	public static GameObject Create (Vector3 position)
	{
		GameObject g = new GameObject ("NumberLabel");
		g.AddComponent<NumberLabel> ();
		g.transform.rotation = new Quaternion (0, 0, 0, 0);
		g.transform.localScale = new Vector3 (1, 1, 1);
		g.transform.position = position;
		g.tag = "Number";
		if (SampleNumberTextures == null) {
			
			SampleNumberTextures = ReadNumberTextures (SampleTexturePath);
			
		}
		g.GetComponent<NumberLabel> ().SetNumberTextures (SampleNumberTextures);
		return g;
	}
	
	public static GameObject Create (Vector3 position, int range)
	{
		GameObject g = new GameObject ("NumberLabel");
		g.AddComponent<NumberLabel> ();
		g.GetComponent<NumberLabel> ().IsZeroPadding = true;
		g.GetComponent<NumberLabel> ().range = range;
		g.transform.rotation = new Quaternion (0, 0, 0, 0);
		g.transform.localScale = new Vector3 (1, 1, 1);
		g.transform.position = position;
		g.tag = "Number";
		if (SampleNumberTextures == null) {
			
			SampleNumberTextures = ReadNumberTextures (SampleTexturePath);
			
		}
		g.GetComponent<NumberLabel> ().SetNumberTextures (SampleNumberTextures);
		return g;
	}
	
	public static GameObject Create (Vector3 position, int range, Texture2D[] textures)
	{
		GameObject g = new GameObject ("NumberLabel");
		g.AddComponent<NumberLabel> ();
		g.GetComponent<NumberLabel> ().IsZeroPadding = true;
		g.GetComponent<NumberLabel> ().range = range;
		g.transform.rotation = new Quaternion (0, 0, 0, 0);
		g.transform.localScale = new Vector3 (1, 1, 1);
		g.transform.position = position;
		g.tag = "Number";
		g.GetComponent<NumberLabel> ().SetNumberTextures (textures);
		return g;
	}
	
	/// <summary>
	/// Value is assigned directly rather than through ChangeValue, so Init builds the padded digits
	/// for it on the first frame.
	/// </summary>
	public static GameObject Create (Vector3 position, int range, Texture2D[] textures, int value)
	{
		GameObject g = new GameObject ("NumberLabel");
		g.AddComponent<NumberLabel> ();
		g.GetComponent<NumberLabel> ().IsZeroPadding = true;
		g.GetComponent<NumberLabel> ().range = range;
		g.GetComponent<NumberLabel> ().Value = value;
		g.transform.rotation = new Quaternion (0, 0, 0, 0);
		g.transform.localScale = new Vector3 (1, 1, 1);
		g.transform.position = position;
		g.tag = "Number";
		g.GetComponent<NumberLabel> ().SetNumberTextures (textures);
		return g;
	}
	
	
	
	private static Texture2D[] ReadNumberTextures (string path)
	{
		
		Texture2D[] textures = new Texture2D[10];
		
		for (int i = 0; i < 10; i++) {
			// Resources.Load yields null for a missing asset and the as cast keeps it null,
			// leaving that digit's slot empty.
			textures [i] = Resources.Load (path + i) as Texture2D;
		}
		return textures;
		
	}
	
	/// <summary>
	/// Loads the same way as ReadNumberTextures but is public, so callers can build a custom set
	/// for the overloads that take a texture array.
	/// </summary>
	public static Texture2D[] ReadNumberTexturesForPath (string path)
	{
		
		Texture2D[] textures = new Texture2D[10];
		
		for (int i = 0; i < 10; i++) {
			textures [i] = Resources.Load (path + i) as Texture2D;
		}
		return textures;
		
	}
	
}
