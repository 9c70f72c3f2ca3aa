// Stand-in for the Unity engine (UnityEngine): textures, materials, GUI elements, camera, audio and
// Resources. Nothing is drawn or heard; the art and sounds are missing, so every resource is a
// blank placeholder named after its file. The screen command reads what these hold.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size of a PNG image; gives false for null or other bytes.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
		}
	}

	public class Renderer : Component
	{
		private Material[] items = new Material[0];

		/// <summary>A copy each way, as the engine gives it, so an element set through it is lost.</summary>
		public Material[] materials
		{
			get { return (Material[])items.Clone(); }
			set { items = (Material[])value.Clone(); }
		}

		public Material material { get { return items[0]; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class GUIText : Behaviour
	{
		public string text;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class Camera : Behaviour
	{
		public bool isOrthoGraphic;
		public float orthographicSize;
		public float near;
		public float far;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[audio] play " + (clip == null ? "nothing" : clip.resourcePath));
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("[audio] stop " + (clip == null ? "nothing" : clip.resourcePath));
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>
		/// A cached blank placeholder: a Shader under Shader/, an AudioClip for the sounds, a 64x64
		/// Texture2D for everything else.
		/// </summary>
		public static Object Load(string path)
		{
			Object resource;
			if (!cache.TryGetValue(path, out resource))
			{
				if (path.StartsWith("Shader/", StringComparison.OrdinalIgnoreCase))
				{
					resource = new Shader();
				}
				else if (path.StartsWith("Sound_org/") || path.StartsWith("bgm/"))
				{
					resource = new AudioClip();
				}
				else
				{
					resource = new Texture2D(64, 64);
				}
				resource.name = path.Substring(path.LastIndexOf('/') + 1);
				resource.resourcePath = path;
				cache.Add(path, resource);
			}
			return resource;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
