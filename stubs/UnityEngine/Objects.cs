// Stand-in for the Unity engine: the scene objects and components that the game's scripts call,
// each holding what it is given, and the player loop that the host runs. No physics, no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static T FindObjectOfType<T>() where T : Object {
			return GameObject.Active().OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { active = value; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		/// <summary>
		/// This stub also searches inactive children, while Unity skips inactive objects by
		/// default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		internal static List<Component> Active() { return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList(); }

		// Calls the named method, public or private, on each script of this object.
		public void SendMessage(string method, object value = null) {
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
				received |= script.Call(method, value);
			}
			if (!received) {
				throw new MissingMethodException(name + " has no receiver for " + method);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) { Console.WriteLine(message); }

		public void Invoke(string method, float time) {
			Engine.invokes.Add(Tuple.Create(Time.timeSinceLevelLoad + time, this, method));
		}

		internal bool Call(string method, object value) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) {
				return false;
			}
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}
	}

	// The engine's player loop, run by the host: one call of Frame is one frame.
	public static class Engine {
		internal static List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();

		public static void Clear() {
			GameObject.all.Clear();
			invokes.Clear();
			Time.timeSinceLevelLoad = 0;
			Input.axes.Clear();
			Input.mouseHeld = false;
			Input.touches = new Touch[0];
			Input.EndFrame();
		}

		public static void Frame() {
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) {
				script.started = true;
				script.Call("Start", null);
			}
			foreach (MonoBehaviour script in Scripts()) {
				script.Call("Update", null);
			}
			foreach (var due in invokes.Where(i => i.Item1 <= Time.timeSinceLevelLoad).ToList()) {
				invokes.Remove(due);
				due.Item2.Call(due.Item3, null);
			}
			foreach (MonoBehaviour script in Scripts()) {
				script.Call("OnGUI", null);
			}
			Input.EndFrame();
		}

		static List<MonoBehaviour> Scripts() { return GameObject.Active().OfType<MonoBehaviour>().Where(s => s.enabled).ToList(); }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Angles are never wrapped here, so turning from 0 by -2 reads -2; Unity reports
		/// eulerAngles in the range 0 to 360, which would give 358.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z); }
	}

	public class RectTransform : Transform { }

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public float mass = 1;
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider {
		public float steerAngle, motorTorque, brakeTorque, rpm;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Collider thisCollider, otherCollider;
	}

	public class AudioClip : Object { }

	// Plays nothing: a source plays from Play or PlayOneShot until it is stopped.
	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}

	public class Animation : Behaviour {
		public string lastClip;
		public void Play(string animation) { lastClip = animation; }
	}

	public class Camera : Behaviour {
		public static Camera[] allCameras { get { return GameObject.Active().OfType<Camera>().Where(c => c.enabled).ToArray(); } }
		/// <summary>
		/// Always gives an empty ray here, unlike Unity, which projects the screen point through
		/// the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object { }
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
	}
}
