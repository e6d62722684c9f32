// A plain stand-in for the Unity engine, not the engine itself: only the members that the scripts,
// stubs/iTween.cs and the example call, each doing its plain work. Engine.Frame is the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public class GameObject
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string name, tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>The active objects with that tag.</summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return all.Where (g => g.activeSelf && g.tag == tag).ToArray ();
		}

		/// <summary>Calls the method, public or private, on each component that has it.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ())
				c.Call (methodName, value);
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		internal void Call (string method, object value)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine up to its first yield now; the frame loop resumes it.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Resume (routine);
		}
	}

	public class Collider : Component
	{
	}

	public class CapsuleCollider : Collider
	{
		public float height;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; } = true;

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	/// <summary>Bools and triggers are kept as 1 or 0; a set trigger reads as a set bool.</summary>
	public class Animator : Component
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float> ();
		public float speed = 1f;

		public void SetFloat (string name, float value)
		{
			values[name] = value;
		}

		public float GetFloat (string name)
		{
			return values.GetValueOrDefault (name);
		}

		public void SetBool (string name, bool value)
		{
			SetFloat (name, value ? 1f : 0f);
		}

		public bool GetBool (string name)
		{
			return GetFloat (name) != 0f;
		}

		public void SetTrigger (string name)
		{
			SetBool (name, true);
		}
	}

	public class Material
	{
		public string name;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class Debug
	{
		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return ints.GetValueOrDefault (key, defaultValue);
		}

		public static void SetInt (string key, int value)
		{
			ints[key] = value;
		}
	}

	/// <summary>The engine's frame loop, one call a frame.</summary>
	public static class Engine
	{
		static readonly List<(IEnumerator routine, float until)> waiting = new List<(IEnumerator, float)> ();

		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ())
				waiting.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		/// <summary>Advances Time, calls Start once and then Update on each MonoBehaviour of each
		/// active GameObject, then resumes the coroutines whose wait has run out.</summary>
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			foreach (GameObject g in GameObject.all.ToArray ()) {
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ()) {
					if (!g.activeSelf)
						break;
					if (!b.started) {
						b.started = true;
						b.Call ("Start", null);
					}
					b.Call ("Update", null);
				}
			}
			// Frames add up floats, so a wait that ends within a tenth of a millisecond is over.
			foreach (var w in waiting.ToArray ()) {
				if (w.until <= Time.time + 1e-4f) {
					waiting.Remove (w);
					Resume (w.routine);
				}
			}
		}
	}
}
