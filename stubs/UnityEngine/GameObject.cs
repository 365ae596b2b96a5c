// Stands in for the Unity engine: game objects, components and their hierarchy, as far as the
// app's scripts use them. There is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Copies the original's whole hierarchy with all its components. A copied field that points
		/// into the original hierarchy points at the copy; other references stay.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object>();
			// The rotation argument is ignored and the position is stored as the local position,
			// whereas Unity places the new object at that position and rotation in world space.
			original.Copy(copies).transform.localPosition = position;
			foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>()) {
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(b, Remap(f.GetValue(b), copies));
					}
				}
			}
			return (GameObject)copies[original];
		}

		static object Remap(object value, Dictionary<Object, Object> copies) {
			if (value is Object o) {
				return copies.TryGetValue(o, out Object copy) ? copy : o;
			}
			if (value is Array a) {
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) {
					a.SetValue(Remap(a.GetValue(i), copies), i);
				}
				return a;
			}
			if (value is IList list) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(Remap(item, copies));
				}
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj) {
			// Only a GameObject is accepted here, so passing a component fails the cast, and the
			// object is detached at once; Unity's Destroy takes any Object and destroys it after
			// the current Update loop.
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			go.transform.SetParent(null, false);
		}
	}

	public class GameObject : Object {
		public bool activeSelf = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<RectTransform>();
		}

		GameObject() {
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool gone {
			get { return destroyed || (transform.parent != null && transform.parent.gameObject.gone); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// As after a scene load, the component's public List fields are empty lists, not null.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			foreach (FieldInfo f in typeof(T).GetFields()) {
				if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			return (T)Attach(c);
		}

		Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				Engine.behaviours.Add(b);
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Looks on this object first, then depth first through its children.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		internal GameObject Copy(Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject { name = name, activeSelf = activeSelf };
			copies[this] = copy;
			foreach (Component c in components) {
				copies[c] = copy.Attach(c.Clone());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copies).transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone() {
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Transform parent;
		public List<Transform> children = new List<Transform>();

		/// <summary>
		/// Without world positions, the local position is kept either way.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays) {
			if (this.parent != null) {
				this.parent.children.Remove(this);
			}
			this.parent = parent;
			if (parent != null) {
				parent.children.Add(this);
			}
		}

		internal override Component Clone() {
			Transform t = (Transform)base.Clone();
			t.parent = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 pivot;
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		internal override Component Clone() {
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.started = false;
			return b;
		}
	}

	public class Canvas : Component {
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}
}
