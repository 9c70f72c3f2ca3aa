using UnityEngine;
using System.IO;

public class Resource : MonoBehaviour
{
		
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public static byte[] LoadImage(string path){
				byte[] result;
				
				// Reads the whole file into memory; the int cast limits it to files under 2 GB,
				// and a missing path throws.
				FileStream fileStream = new FileStream( path, FileMode.Open );
				BinaryReader bin = new BinaryReader( fileStream );
				result = bin.ReadBytes( ( int )bin.BaseStream.Length );
				bin.Close();
				return result;
		}
}
