// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI): plain physics, camera, audio,
// UI and a WWW that downloads over HTTP. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>Each physics step moves its object by its velocity; there is no gravity and no contact response.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	/// <summary>An axis-aligned box around its object, scaled; rotation is ignored.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;

		internal Bounds Box { get { return new Bounds { center = transform.position + Vector3.Scale (center, transform.lossyScale), size = Abs (Vector3.Scale (size, transform.lossyScale)) }; } }

		private static Vector3 Abs (Vector3 v) { return new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z)); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		private static HashSet<Tuple<BoxCollider, BoxCollider>> _touching = new HashSet<Tuple<BoxCollider, BoxCollider>> ();

		/// <summary>Moves the rigidbodies, then sends OnTriggerEnter to both sides of each new overlap that has a trigger.</summary>
		internal static void Step ()
		{
			foreach (var body in Host.Active<Rigidbody> ())
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			var boxes = Host.Active<BoxCollider> ();
			var touching = new HashSet<Tuple<BoxCollider, BoxCollider>> ();
			for (var i = 0; i < boxes.Length; i++)
			{
				for (var j = i + 1; j < boxes.Length; j++)
				{
					var a = boxes [i].Box;
					var b = boxes [j].Box;
					var pair = Tuple.Create (boxes [i], boxes [j]);
					if (!(pair.Item1.isTrigger || pair.Item2.isTrigger) || Enumerable.Range (0, 3).Any (k => a.max [k] < b.min [k] || b.max [k] < a.min [k]))
						continue;
					touching.Add (pair);
					if (_touching.Contains (pair))
						continue;
					foreach (var c in pair.Item1.gameObject._components.ToArray ())
						Host.Send (c, "OnTriggerEnter", pair.Item2);
					foreach (var c in pair.Item2.gameObject._components.ToArray ())
						Host.Send (c, "OnTriggerEnter", pair.Item1);
				}
			}
			_touching = touching;
		}

		/// <summary>The nearest box on a layer in layerMask along the ray; a box around the origin is not hit.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			var d = direction.normalized;
			foreach (var box in Host.Active<BoxCollider> ().Where (b => (layerMask & (1 << b.gameObject.layer)) != 0).Select (b => b.Box))
			{
				float near = 0, far = maxDistance;
				var inside = true;
				for (var k = 0; k < 3; k++)
				{
					inside &= origin [k] >= box.min [k] && origin [k] <= box.max [k];
					if (Math.Abs (d [k]) < 1e-6f)
					{
						if (origin [k] < box.min [k] || origin [k] > box.max [k])
							far = -1;
						continue;
					}
					var t0 = (box.min [k] - origin [k]) / d [k];
					var t1 = (box.max [k] - origin [k]) / d [k];
					near = Math.Max (near, Math.Min (t0, t1));
					far = Math.Min (far, Math.Max (t0, t1));
				}
				if (!inside && near <= far && near < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * near, distance = near };
			}
			return hitInfo.distance <= maxDistance;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast (origin, direction, out hit, maxDistance, layerMask);
		}
	}

	/// <summary>A perspective camera looking along its forward; fieldOfView is vertical.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Host._objects.Where (go => go.activeInHierarchy && go.tag == "MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c); }
		}

		private Vector3 HalfView (float depth)
		{
			var h = depth * (float)Math.Tan (fieldOfView * Math.PI / 360);
			return new Vector3 (h * Screen.width / Screen.height, h, depth);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			var p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			var half = HalfView (p.z);
			return new Vector3 ((p.x / half.x + 1) * Screen.width / 2, (p.y / half.y + 1) * Screen.height / 2, p.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			var half = HalfView (position.z);
			var p = new Vector3 ((position.x * 2 / Screen.width - 1) * half.x, (position.y * 2 / Screen.height - 1) * half.y, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	/// <summary>Draws nothing; its bounds are a unit box around its object, scaled.</summary>
	public class Renderer : Component
	{
		public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.lossyScale }; } }
	}

	/// <summary>Plays nothing; it keeps whether it is playing and its volume.</summary>
	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>Plays no animation.</summary>
	public class Animator : Behaviour
	{
		public void SetTrigger (string name)
		{
		}
	}

	/// <summary>Holds no pixels; a downloaded one is named after its address.</summary>
	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	/// <summary>A real HTTP GET through HttpClient, which honours HTTP_PROXY; it finishes inside its constructor.</summary>
	public class WWW : IDisposable
	{
		private readonly string _url;
		public string text = "", error;

		public WWW (string url)
		{
			_url = url;
			try
			{
				using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) })
				{
					var response = client.GetAsync (url).GetAwaiter ().GetResult ();
					text = response.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public Texture texture { get { return error == null ? new Texture { name = _url } : null; } }

		public void Dispose ()
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}
}
