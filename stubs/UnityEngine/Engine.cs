// Stand-in for the Unity engine, not the engine: math, time, plain physics, animation, sound, assets,
// settings and the phone, with only the members that the game's scripts and its host call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			return Vector3.MoveTowards(current, target, maxDistanceDelta);
		}

		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var offset = target - current;
			var distance = (float)Math.Sqrt(offset.x * offset.x + offset.y * offset.y + offset.z * offset.z);
			return distance <= maxDistanceDelta || distance == 0 ? target : current + offset * (maxDistanceDelta / distance);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		// Approximately equal, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			var d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Time
	{
		/// <summary>The frame's time × timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>Moved by the host's frames: gravity unless it rests on a contact, then velocity.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		internal Vector2? target;

		/// <summary>Sets the position at the frame's physics step, in place of moving by velocity.</summary>
		public void MovePosition(Vector2 position)
		{
			target = position;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class Animator : Behaviour
	{
		internal string trigger = string.Empty;

		public void SetTrigger(string name)
		{
			trigger = name;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}
	}

	public struct AnimatorStateInfo
	{
		// The current state is set by controller assets, which are not here: it stays empty.
		public bool IsName(string name) => name == string.Empty;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool loop;
		public bool playOnAwake = true;
		public AudioClip clip;

		public void Play()
		{
			Host.Log("sound " + (clip == null ? "(none)" : clip.name));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public static class Resources
	{
		public static Object Load(string path) => Load<Object>(path);

		/// <summary>
		/// A prefab that the host registered, or a placeholder asset named after the file when the
		/// game's Resources folder holds it; else null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (Host.prefabs.TryGetValue(path, out var prefab)) return prefab as T;
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var name = Path.GetFileName(path);
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0) return null;
			var asset = (T)Activator.CreateInstance(typeof(T));
			asset.name = name;
			return asset;
		}
	}

	/// <summary>Kept in the plain text file that the host names, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
			{
				var parts = line.Split('=');
				values[parts[0]] = int.Parse(parts[1]);
			}
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		public static RuntimePlatform platform => Host.Platform;
		public static bool runInBackground;

		public static void OpenURL(string url)
		{
			Host.Log("url " + url);
		}

		public static void Quit()
		{
			Host.Log("quit");
			Host.Quitted = true;
		}
	}

	/// <summary>The phone's Java side: the activity, its context and the app's package id.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public T Call<T>(string methodName)
		{
			return methodName == "getPackageName" ? (T)(object)Host.PackageId : (T)(object)new AndroidJavaObject();
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The camera on the active object tagged MainCamera.</summary>
		public static Camera main => Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault();
	}

	public static class Screen
	{
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
	}

	public enum KeyCode
	{
		Escape,
	}

	/// <summary>Buttons and keys pressed by the host count for its next frame; an axis holds its value.</summary>
	public static class Input
	{
		public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var value) ? value : 0;
		public static bool GetButtonDown(string buttonName) => Host.pressed.Contains(buttonName);
		public static bool GetKey(KeyCode key) => Host.pressed.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => GetKey(key);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text;
		public Font font;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Host.Load(sceneName);
		}
	}
}
