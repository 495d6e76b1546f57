// Stand-in for the Unity engine, not the engine: the host's side. These are the calls that the program
// playing the host (the phone) makes and that Unity has no public API for: the platform, the screen,
// the settings file and the package id, scenes and prefabs, input, frames and physics contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Log = Console.WriteLine;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static int ScreenWidth = 1920, ScreenHeight = 1080;
		public static string PackageId;
		public static bool Quitted;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(GameObject a, GameObject b, bool trigger)> contacts = new List<(GameObject, GameObject, bool)>();
		static readonly List<Action> later = new List<Action>();

		/// <summary>The live objects, active or not, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects => objects;

		public static void Boot(string settingsFile)
		{
			PlayerPrefs.Open(settingsFile);
			Time.timeScale = 1;
			Quitted = false;
			pressed.Clear();
			axes.Clear();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>The prefab leaves the scene: Resources.Load gives it, Instantiate copies it.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			Unlist(prefab);
		}

		static void Unlist(GameObject gameObject)
		{
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform) Unlist(child.gameObject);
		}

		public static void Press(string buttonOrKey)
		{
			pressed.Add(buttonOrKey);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static string LastTrigger(Animator animator)
		{
			return animator.trigger;
		}

		/// <summary>Runs once at the end of the next whole frame.</summary>
		public static void AfterFrame(Action action)
		{
			later.Add(action);
		}

		/// <summary>As in Unity, a scene that is not in the build is not loaded, and the current one stays.</summary>
		internal static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Log("scene " + name + " couldn't be loaded: it is not in the build");
				return;
			}
			Log("scene " + name);
			foreach (var gameObject in objects.ToList()) Kill(gameObject);
			contacts.Clear();
			coroutines.Clear();
			doomed.Clear();
			later.Clear();
			build();
		}

		public static void Frame(float seconds)
		{
			var after = later.ToList();
			later.Clear();
			Time.deltaTime = seconds * Time.timeScale;
			var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var behaviour in behaviours.Where(b => !b.started && b.Runs))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (var name in new[] { "FixedUpdate", "Update" })
			{
				foreach (var behaviour in behaviours.Where(b => b.started && b.Runs)) Call(behaviour, name);
			}
			foreach (var coroutine in coroutines.ToList())
			{
				coroutine.wait -= Time.deltaTime;
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
				else if (coroutine.wait <= 1e-4f && !coroutine.Step()) coroutines.Remove(coroutine);
			}
			Physics(Time.deltaTime);
			foreach (var gameObject in doomed.ToList()) Kill(gameObject);
			doomed.Clear();
			pressed.Clear();
			foreach (var action in after) action();
		}

		static void Physics(float deltaTime)
		{
			contacts.RemoveAll(c => c.a == null || c.b == null);
			foreach (var (a, b, trigger) in contacts.Where(c => c.trigger).ToList())
			{
				Send(a, "OnTriggerStay2D", ColliderOf(b));
				Send(b, "OnTriggerStay2D", ColliderOf(a));
			}
			foreach (var body in objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
			{
				if (!contacts.Any(c => !c.trigger && (c.a == body.gameObject || c.b == body.gameObject)))
				{
					body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
				}
				var position = body.transform.position;
				body.transform.position = body.target.HasValue ? new Vector3(body.target.Value.x, body.target.Value.y, position.z) : position + body.velocity * deltaTime;
				body.target = null;
			}
		}

		/// <summary>A trigger contact starts or ends: OnTriggerEnter2D or OnTriggerExit2D to both.</summary>
		public static void Trigger(GameObject a, GameObject b, bool begin)
		{
			Contact(a, b, true, begin);
			var message = begin ? "OnTriggerEnter2D" : "OnTriggerExit2D";
			Send(a, message, ColliderOf(b));
			Send(b, message, ColliderOf(a));
		}

		/// <summary>
		/// A collision starts (each body stops moving into the other, then OnCollisionEnter2D to both)
		/// or ends (OnCollisionExit2D to both). While it lasts the bodies rest on it.
		/// </summary>
		public static void Collide(GameObject a, GameObject b, bool begin)
		{
			if (begin)
			{
				Impact(a, b);
				Impact(b, a);
			}
			Contact(a, b, false, begin);
			var message = begin ? "OnCollisionEnter2D" : "OnCollisionExit2D";
			Send(a, message, new Collision2D { gameObject = b });
			Send(b, message, new Collision2D { gameObject = a });
		}

		static void Contact(GameObject a, GameObject b, bool trigger, bool begin)
		{
			if (begin) contacts.Add((a, b, trigger));
			else contacts.RemoveAll(c => c.trigger == trigger && (c.a == a && c.b == b || c.a == b && c.b == a));
		}

		/// <summary>
		/// The axis between them is the one along which their boxes (their scales) lie further apart;
		/// the body's velocity along it becomes 0 when it moves toward the other.
		/// </summary>
		static void Impact(GameObject body, GameObject other)
		{
			var rigidbody = body.GetComponent<Rigidbody2D>();
			if (rigidbody == null) return;
			Vector3 offset = other.transform.position - body.transform.position, size = body.transform.localScale, otherSize = other.transform.localScale;
			bool horizontal = Math.Abs(offset.x) / (Math.Abs(size.x) + Math.Abs(otherSize.x)) > Math.Abs(offset.y) / (Math.Abs(size.y) + Math.Abs(otherSize.y));
			if (horizontal && rigidbody.velocity.x * offset.x > 0) rigidbody.velocity.x = 0;
			if (!horizontal && rigidbody.velocity.y * offset.y > 0) rigidbody.velocity.y = 0;
		}

		/// <summary>An enabled trigger collider of the object where it has one, else its first enabled one.</summary>
		static Collider2D ColliderOf(GameObject gameObject)
		{
			var colliders = gameObject.components.OfType<Collider2D>().Where(c => c.enabled).ToList();
			return colliders.FirstOrDefault(c => c.isTrigger) ?? colliders.FirstOrDefault();
		}

		static void Call(MonoBehaviour behaviour, string name)
		{
			Invoke(behaviour, behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes), null);
		}

		/// <summary>Calls the method on each script of the object that has one; false when none has.</summary>
		internal static bool Send(GameObject gameObject, string name, object value)
		{
			bool received = false;
			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				var method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name);
				if (method == null) continue;
				received = true;
				Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			return received;
		}

		static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
		{
			try
			{
				method?.Invoke(behaviour, arguments);
			}
			catch (TargetInvocationException e)
			{
				Report(behaviour, e.InnerException);
			}
		}

		/// <summary>As Unity does, a script's exception is logged and the game goes on.</summary>
		internal static void Report(MonoBehaviour behaviour, Exception e)
		{
			Log("exception in " + behaviour.GetType().Name + ": " + e.GetType().Name + ": " + e.Message);
		}

		static void Kill(GameObject gameObject)
		{
			if (gameObject.destroyed) return;
			foreach (Transform child in gameObject.transform) Kill(child.gameObject);
			gameObject.destroyed = true;
			gameObject.components.ForEach(c => c.destroyed = true);
			if (gameObject.transform.parentTransform != null) gameObject.transform.parentTransform.children.Remove(gameObject.transform);
			objects.Remove(gameObject);
		}
	}
}
