// Stand-in for the Unity engine's object model (UnityEngine): objects, components, scripts and transforms.
// It is not Unity: Host (Host.cs) plays the host's part and sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool _destroyed;

		public static implicit operator bool (Object o) { return o is object && !o._destroyed && !(o is Component c && c.gameObject._destroyed); }

		public static Object Instantiate (Object original)
		{
			// This casts to GameObject, so a component passed here throws, whereas Unity clones
			// the component's object and returns the clone's component.
			var source = (GameObject)original;
			return Instantiate (original, source.transform.position, source.transform.rotation);
		}

		/// <summary>Clones a GameObject with its children and its components' field values.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			var clone = Clone ((GameObject)original, null, map);
			foreach (var pair in map.Where (p => p.Key is Component && !(p.Key is Transform)))
			{
				for (var t = pair.Key.GetType (); t != typeof(Component); t = t.BaseType)
				{
					foreach (var f in t.GetFields (Host.Fields))
					{
						var value = f.GetValue (pair.Key);
						// Copies every field of each cloned component, private ones included, and
						// points references into the source's hierarchy at the clone's parts;
						// Unity copies only serialized fields.
						f.SetValue (pair.Value, value is Object o && map.ContainsKey (o) ? map [o] : value);
					}
				}
			}
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.Refresh ();
			return clone;
		}

		private static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject (source.name) { tag = source.tag, layer = source.layer, _activeSelf = source._activeSelf };
			map [source] = clone;
			map [source.transform] = clone.transform;
			clone.transform._parent = parent;
			parent?._children.Add (clone.transform);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (var c in source._components.Skip (1))
				map [c] = clone.Add (c.GetType ());
			foreach (Transform child in source.transform._children)
				Clone (child.gameObject, clone.transform, map);
			return clone;
		}

		/// <summary>Destroys a GameObject with its children, or removes a component, t seconds of game time from now.</summary>
		public static void Destroy (Object obj, float t = 0)
		{
			Host._destroys.Add (Tuple.Create (obj, Time.time + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			// Walks up to the root and keeps it, whereas Unity keeps only root objects and logs a
			// warning for a child.
			var t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent)
				t = t.parent;
			t.gameObject._kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return Host.Active<T> ().FirstOrDefault ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component> ();
		internal bool _activeSelf = true, _kept, _asset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get { return (Transform)_components [0]; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !_destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			_asset = Host._makingPrefab;
			if (!_asset)
				Host._objects.Add (this);
			Add (typeof(Transform));
		}

		internal Component Add (Type type)
		{
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			_components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			var c = (T)Add (typeof(T));
			Host.Refresh ();
			return c;
		}

		public T GetComponent<T> () where T : class { return _components.OfType<T> ().FirstOrDefault (); }

		public void SetActive (bool value)
		{
			_activeSelf = value;
			Host.Refresh ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool _awoken, _started, _on;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public bool CompareTag (string tag) { return gameObject.tag == tag; }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				Host.Refresh ();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, 0); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Host._invokes.Add (new Host.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Host._invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}

		/// <summary>Runs the routine to its first yield; null waits a frame, a WWW waits for its download.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			var r = Tuple.Create (this, routine);
			Host._routines.Add (r);
			Host.Resume (r);
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent (value); }
		}

		/// <summary>Keeps the world position and rotation, as Unity's default does.</summary>
		public void SetParent (Transform value)
		{
			var p = position;
			var r = rotation;
			_parent?._children.Remove (this);
			_parent = value;
			value?._children.Add (this);
			position = p;
			rotation = r;
		}

		internal Vector3 lossyScale { get { return _parent ? Vector3.Scale (_parent.lossyScale, localScale) : localScale; } }

		public Vector3 position
		{
			get { return _parent ? _parent.position + _parent.rotation * Vector3.Scale (_parent.lossyScale, localPosition) : localPosition; }
			set
			{
				if (!_parent)
				{
					localPosition = value;
					return;
				}
				var s = _parent.lossyScale;
				var p = Quaternion.Inverse (_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse (_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	}
}
