// Stand-in for the Unity engine's player: the frame loop, coroutines, level loads and the typed
// commands that stand in for the touch screen, the back key and UnitySendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		private class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int resumeFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, bool>> levelQueue = new List<KeyValuePair<string, bool>>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static int frame;

		/// <summary>Reads typed commands, one a line, until the input ends.</summary>
		public static void Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				try
				{
					Command(words, line);
				}
				catch (Exception e)
				{
					Console.WriteLine("[player] bad command: " + line + " (" + e.Message + ")");
				}
			}
		}

		private static void Command(string[] words, string line)
		{
			switch (words[0])
			{
				case "tap":
					Vector3 point = Point(words, 1);
					Frame(point, true, true, false);
					Frame(point, false, false, true);
					break;
				case "swipe":
					Vector3 from = Point(words, 1);
					Vector3 to = Point(words, 3);
					const int steps = 5;
					Frame(from, true, true, false);
					for (int i = 1; i < steps; i++)
					{
						Frame(from + new Vector3((to.x - from.x) * i / steps, (to.y - from.y) * i / steps, 0f), false, true, false);
					}
					Frame(to, false, false, true);
					break;
				case "key":
					Input.escapeDown = true;
					Frame(Input.mousePosition, false, false, false);
					Input.escapeDown = false;
					Input.escapeUp = true;
					Frame(Input.mousePosition, false, false, false);
					Input.escapeUp = false;
					break;
				case "wait":
					int count = int.Parse(words[1]);
					for (int i = 0; i < count; i++)
					{
						Frame(Input.mousePosition, false, false, false);
					}
					break;
				case "screen":
					PrintScreen();
					break;
				case "message":
					string[] parts = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
					SendMessage(parts[1], parts[2], parts.Length > 3 ? parts[3] : null);
					break;
				default:
					Console.WriteLine("[player] unknown command: " + line);
					break;
			}
		}

		private static Vector3 Point(string[] words, int index)
		{
			return new Vector3(float.Parse(words[index], CultureInfo.InvariantCulture), float.Parse(words[index + 1], CultureInfo.InvariantCulture), 0f);
		}

		/// <summary>
		/// One frame: Start for the components not yet started, Update, the coroutines, LateUpdate;
		/// then the queued Destroys and the queued level loads.
		/// </summary>
		private static void Frame(Vector3 mousePosition, bool down, bool held, bool up)
		{
			Input.mousePosition = mousePosition;
			Input.mouseDown = down;
			Input.mouseHeld = held;
			Input.mouseUp = up;
			frame++;

			List<MonoBehaviour> current = new List<MonoBehaviour>(behaviours);
			foreach (MonoBehaviour behaviour in current)
			{
				if (!behaviour.started && !behaviour.IsDestroyed())
				{
					behaviour.started = true;
					Invoke(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in current)
			{
				if (behaviour.started && !behaviour.IsDestroyed())
				{
					Invoke(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in new List<Coroutine>(coroutines))
			{
				if (coroutine.resumeFrame <= frame)
				{
					coroutines.Remove(coroutine);
					if (!coroutine.owner.IsDestroyed())
					{
						Resume(coroutine);
					}
				}
			}
			foreach (MonoBehaviour behaviour in current)
			{
				if (behaviour.started && !behaviour.IsDestroyed())
				{
					Invoke(behaviour, "LateUpdate");
				}
			}

			foreach (GameObject g in new List<GameObject>(destroyQueue))
			{
				DestroyNow(g);
			}
			destroyQueue.Clear();
			List<KeyValuePair<string, bool>> levels = new List<KeyValuePair<string, bool>>(levelQueue);
			levelQueue.Clear();
			foreach (KeyValuePair<string, bool> level in levels)
			{
				LoadLevel(level.Key, level.Value);
			}
		}

		private static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
			{
				return;
			}
			foreach (Transform child in new List<Transform>(g.transform.children))
			{
				DestroyNow(child.gameObject);
			}
			g.destroyed = true;
			objects.Remove(g);
			behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, g));
			coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, g));
		}

		/// <summary>
		/// A root named after the level, holding the screen whose class is that name or that name +
		/// "Screen". A load that is not additive first destroys the roots not kept.
		/// </summary>
		private static void LoadLevel(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject g in new List<GameObject>(objects))
				{
					if (g.transform.parent == null && !g.keepOnLoad)
					{
						DestroyNow(g);
					}
				}
			}
			Type screen = Type.GetType(name) ?? Type.GetType(name + "Screen");
			if (screen == null)
			{
				Console.WriteLine("[player] no level " + name);
				return;
			}
			GameObject root = new GameObject(name);
			typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(screen).Invoke(root, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Resume(new Coroutine { owner = owner, routine = routine });
		}

		/// <summary>Runs to the next yield; an exception ends the coroutine and is printed.</summary>
		private static void Resume(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.routine.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[exception] " + e);
				return;
			}
			object yielded = coroutine.routine.Current;
			// Every yielded value other than WaitForSeconds resumes on the next frame. This
			// includes a Coroutine, which Unity waits on until it ends.
			int frames = 1;
			if (yielded is WaitForSeconds)
			{
				// A wait is counted in frames at targetFrameRate rather than in Unity's game time,
				// and is never less than one frame. For example, 0.5 seconds at 30 gives 15
				// frames.
				frames = Math.Max(1, (int)Math.Round(((WaitForSeconds)yielded).seconds * Application.targetFrameRate));
			}
			coroutine.resumeFrame = frame + frames;
			coroutines.Add(coroutine);
		}

		/// <summary>The method on the class or on its nearest base class that has one, private included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		internal static void Invoke(object component, string name)
		{
			MethodInfo method = FindMethod(component.GetType(), name);
			if (method == null)
			{
				return;
			}
			try
			{
				object result = method.Invoke(component, null);
				if (result is IEnumerator)
				{
					StartCoroutine((MonoBehaviour)component, (IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("[exception] " + e.InnerException);
			}
		}

		/// <summary>What UnitySendMessage does: calls the public method on the named object's components.</summary>
		private static void SendMessage(string objectName, string methodName, string argument)
		{
			GameObject target = GameObject.Find(objectName);
			if (target == null)
			{
				Console.WriteLine("[player] no object " + objectName);
				return;
			}
			foreach (Component component in new List<Component>(target.components))
			{
				// Only public methods are found here, while Unity's SendMessage also reaches
				// private ones.
				foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name != methodName || parameters.Length > 1 || (parameters.Length == 1 && parameters[0].ParameterType != typeof(string)))
					{
						continue;
					}
					try
					{
						method.Invoke(component, parameters.Length == 0 ? null : new object[] { argument ?? "" });
					}
					catch (TargetInvocationException e)
					{
						Console.WriteLine("[exception] " + e.InnerException);
					}
				}
			}
		}

		/// <summary>
		/// Prints every visible GUITexture, GUIText and plane in layout units. Destroyed, textureless,
		/// alpha 0 or out of view counts as hidden.
		/// </summary>
		private static void PrintScreen()
		{
			Console.WriteLine("[screen]");
			foreach (GameObject g in objects)
			{
				Vector3 p = g.transform.position;
				GUITexture guiTexture = g.guiTexture;
				if (guiTexture != null && guiTexture.texture != null && guiTexture.color.a > 0f)
				{
					Rect inset = guiTexture.pixelInset;
					PrintItem("texture", g, guiTexture.texture, p.x * Screen.width + inset.x + inset.width / 2f, p.y * Screen.height + inset.y + inset.height / 2f, inset.width, inset.height, guiTexture.color.a);
				}
				GUIText guiText = g.guiText;
				if (guiText != null && !string.IsNullOrEmpty(guiText.text))
				{
					PrintItem("text \"" + guiText.text + "\"", g, null, p.x * Screen.width, p.y * Screen.height, 0f, 0f, 1f);
				}
				Renderer renderer = g.renderer;
				if (renderer != null && renderer.materials.Length > 0 && renderer.material.mainTexture != null && renderer.material.color.a > 0f)
				{
					PrintItem("plane", g, renderer.material.mainTexture, p.x + 240f, p.y + 360f, g.transform.localScale.x * 10f, g.transform.localScale.z * 10f, renderer.material.color.a);
				}
			}
			Console.WriteLine("[/screen]");
		}

		private static void PrintItem(string kind, GameObject g, Texture texture, float x, float y, float width, float height, float alpha)
		{
			if (x < 0f || x > Screen.width || y < 0f || y > Screen.height)
			{
				return;
			}
			string name = texture == null ? "" : " " + (texture.resourcePath ?? "image " + texture.width + "x" + texture.height);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}{2} at {3:0.#},{4:0.#} size {5:0.#}x{6:0.#}{7}",
				kind, g.name, name, x, y, width, height, alpha < 1f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", alpha) : ""));
		}
	}
}
