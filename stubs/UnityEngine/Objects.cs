// Stand-in for the Unity engine, not the engine: objects, components and the transform hierarchy,
// with only the members that the game's scripts and its host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject is queued for removal at the end of the host's frame; any other
			// Object, such as a component, is ignored in this stub, unlike Unity, which removes
			// it.
			if (obj is GameObject gameObject) Host.doomed.Add(gameObject);
		}

		/// <summary>
		/// A deep copy of the object's GameObject with its children and components; references inside
		/// the copied hierarchy point at the copies.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var copies = new Dictionary<Object, Object>();
			Clone(original is Component component ? component.gameObject : original as GameObject, null, copies);
			foreach (var copy in copies.Values.OfType<Component>())
			{
				for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out var mapped)) field.SetValue(copy, mapped);
					}
				}
			}
			return (T)copies[original];
		}

		static void Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			// The copy keeps the original's name and no Awake runs, unlike Unity, which appends
			// (Clone) to the name and calls Awake on an active copy.
			var copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			copy.components = original.components.Select(c =>
			{
				var component = (Component)c.MemberwiseClone();
				if (component is MonoBehaviour behaviour) behaviour.started = false;
				copies[c] = component;
				return component;
			}).ToList();
			Host.objects.Add(copy);
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform, copies);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			// Changing activity calls no OnEnable or OnDisable in this stub, unlike Unity.
			active = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			var found = GetComponent<T>();
			foreach (var child in transform.children)
			{
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		/// <summary>
		/// Adding a Transform (a RectTransform) replaces the object's own, so it is added first.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			if (component is Transform && components.Count > 0) components[0] = component;
			else components.Add(component);
			return component;
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!Host.Send(this, methodName, value)) Host.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal bool Runs => !destroyed && enabled && gameObject.activeInHierarchy;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			if (coroutine.Step()) Host.coroutines.Add(coroutine);
			return coroutine;
		}

		public static void print(object message)
		{
			Host.Log("print " + message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;

		/// <summary>Runs to the next yield; false once the routine is done.</summary>
		internal bool Step()
		{
			try
			{
				if (!routine.MoveNext()) return false;
			}
			catch (System.Exception e)
			{
				Host.Report(owner, e);
				return false;
			}
			// Any yielded value other than WaitForSeconds, including a nested coroutine, resumes
			// on the next frame in this stub, whereas Unity waits for a yielded coroutine to
			// finish.
			wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position
		{
			get
			{
				return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		/// <summary>Keeps the world position.</summary>
		public void SetParent(Transform parent)
		{
			var world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			position = world;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
	}
}
