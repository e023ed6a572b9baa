// Stand-in for the Unity engine, which runs only inside the engine itself: a plain engine with just
// the members that the scripts and the example call. Nothing is drawn and no sound is made: a sound
// that starts or stops is a line on the console. The host hands in its levels with
// Application.Start, sets the keys with Input.Hold and runs the game with Application.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal bool destroyed;
		internal bool kept;
		public string name;

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// Removes a game object and its children.
		/// </summary>
		public static void Destroy(Object o)
		{
			var gone = (GameObject) o;
			gone.destroyed = true;
			live.Remove(gone);
			foreach (var child in live.Where(g => g.transform.parent == gone.transform).ToArray())
			{
				Destroy(child);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			o.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return live.SelectMany(g => g.GetComponents(type)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			live.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform) components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(type.IsInstanceOfType).ToArray();
		}

		public static GameObject Find(string name)
		{
			return live.FirstOrDefault(g => g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public bool enabled = true;

		public Transform transform => gameObject.transform;
		public Animation animation => (Animation) gameObject.GetComponent(typeof (Animation));
		public Collider collider => (Collider) gameObject.GetComponent(typeof (Collider));
		public Rigidbody rigidbody => (Rigidbody) gameObject.GetComponent(typeof (Rigidbody));
		public Renderer renderer => (Renderer) gameObject.GetComponent(typeof (Renderer));
		public GUIText guiText => (GUIText) gameObject.GetComponent(typeof (GUIText));
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum Space
	{
		World,
		Self,
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
		Quaternion turn = Quaternion.identity;

		public Quaternion rotation
		{
			get { return turn; }
			set { turn = value * (1 / (float) Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w)); }
		}

		public void Translate(Vector3 move, Space relativeTo = Space.Self)
		{
			position = position + (relativeTo == Space.Self ? rotation * move : move);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		/// <summary>
		/// Turns about the local axes, by degrees.
		/// </summary>
		public void Rotate(float x, float y, float z)
		{
			rotation = rotation * Quaternion.Euler(x, y, z);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public Vector3 normalized => this * (1 / (float) Math.Sqrt(x * x + y * y + z * z));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// Degrees about z, then x, then y, as the engine turns them.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return Turn(y, new Vector3(0, 1, 0)) * Turn(x, new Vector3(1, 0, 0)) * Turn(z, new Vector3(0, 0, 1));
		}

		static Quaternion Turn(float degrees, Vector3 axis)
		{
			var half = degrees * Math.PI / 360;
			var s = (float) Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float) Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w) * (1 / (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w));
		}

		public static Quaternion operator *(Quaternion a, float d) => new Quaternion(a.x * d, a.y * d, a.z * d, a.w * d);

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(turned.x, turned.y, turned.z);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public static class Random
	{
		static System.Random roll = new System.Random();

		/// <summary>
		/// A whole number from min up to max, max left out.
		/// </summary>
		public static int Range(int min, int max)
		{
			return roll.Next(min, max);
		}
	}

	public static class Time
	{
		public const float deltaTime = 1 / 60f;
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		Return,
		Escape,
		Space,
		A,
		D,
		LeftArrow,
		RightArrow,
		LeftControl,
		LeftAlt,
		LeftShift,
		Mouse0,
		Mouse1,
		Mouse2,
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static int touchCount;
		public static Vector3 acceleration;

		/// <summary>
		/// The host's part: these keys are held from the next frame on, and pressed on that frame.
		/// </summary>
		public static void Hold(params KeyCode[] keys)
		{
			held = new HashSet<KeyCode>(keys);
			pressed = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		/// <summary>
		/// The engine's default Horizontal axis: the arrow keys, and A and D.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName != "Horizontal")
			{
				throw new ArgumentException("Input axis " + axisName + " is not set up");
			}
			return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
		}

		/// <summary>
		/// The engine's default buttons.
		/// </summary>
		public static bool GetButtonDown(string buttonName)
		{
			switch (buttonName)
			{
				case "Fire1":
					return GetKeyDown(KeyCode.LeftControl) || GetMouseButtonDown(0);
				case "Fire2":
					return GetKeyDown(KeyCode.LeftAlt) || GetMouseButtonDown(1);
				case "Fire3":
					return GetKeyDown(KeyCode.LeftShift) || GetMouseButtonDown(2);
				case "Jump":
					return GetKeyDown(KeyCode.Space);
			}
			throw new ArgumentException("Input button " + buttonName + " is not set up");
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

	public static class Application
	{
		static (string name, Action build)[] levels;
		static int next = -1;
		static List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frames;
		public static int loadedLevel;
		public static bool isPlaying;

		public static string loadedLevelName => levels[loadedLevel].name;

		/// <summary>
		/// Loads the level at the end of this frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			next = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Array.FindIndex(levels, level => level.name == name));
		}

		public static void Quit()
		{
			isPlaying = false;
		}

		/// <summary>
		/// The host's part: a fresh engine with these levels in build order, level 0 loaded.
		/// </summary>
		public static void Start(params (string name, Action build)[] levels)
		{
			Object.live.Clear();
			routines.Clear();
			touching.Clear();
			Input.Hold();
			Input.touchCount = 0;
			Input.acceleration = Vector3.zero;
			frames = 0;
			isPlaying = true;
			Application.levels = levels;
			Load(0);
		}

		/// <summary>
		/// The host's part: one frame, as the engine runs it.
		/// </summary>
		public static void Frame()
		{
			Time.time = frames * Time.deltaTime;
			var behaviours = Object.FindObjectsOfType(typeof (MonoBehaviour)).Cast<MonoBehaviour>().ToArray();
			foreach (var b in behaviours.Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (var b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				if (Send(b, "Start") is IEnumerator routine)
				{
					Resume(routine);
				}
			}
			foreach (var b in behaviours)
			{
				Send(b, "Update");
			}
			foreach (var waiting in routines.Where(r => Time.time >= r.at).ToArray())
			{
				routines.Remove(waiting);
				Resume(waiting.routine);
			}
			foreach (var b in behaviours)
			{
				Send(b, "FixedUpdate");
			}
			Bodies();
			Contacts();
			foreach (Animation a in Object.FindObjectsOfType(typeof (Animation)))
			{
				if (a.playing != null)
				{
					a.playing.time += Time.deltaTime * a.playing.speed;
				}
			}
			Input.pressed.Clear();
			frames++;
			if (next >= 0)
			{
				Load(next);
			}
		}

		static void Load(int index)
		{
			next = -1;
			foreach (var g in Object.live.Where(g => !g.kept).ToArray())
			{
				Object.Destroy(g);
			}
			loadedLevel = index;
			levels[index].build();
		}

		/// <summary>
		/// Messages are found by name, as the engine finds them.
		/// </summary>
		static object Send(Component to, string message, params object[] args)
		{
			var method = to.GetType().GetMethod(message);
			return method == null || !to.gameObject ? null : method.Invoke(to, args);
		}

		static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, Time.time + ((WaitForSeconds) routine.Current).seconds));
			}
		}

		/// <summary>
		/// A body that is not kinematic moves by its velocity, falls under gravity, and comes to rest
		/// on a solid collider whose top it comes down on.
		/// </summary>
		static void Bodies()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof (Rigidbody)))
			{
				if (body.isKinematic)
				{
					continue;
				}
				if (body.useGravity)
				{
					body.velocity.y -= 9.81f * Time.deltaTime;
				}
				var at = body.transform;
				at.position = at.position + body.velocity * Time.deltaTime;
				foreach (Collider c in Object.FindObjectsOfType(typeof (Collider)))
				{
					var top = c.transform.position.y + c.size.y / 2;
					if (body.velocity.y < 0 && c.enabled && !c.isTrigger && c != body.collider && at.position.y > top && body.collider.Touches(c))
					{
						at.position.y = top + body.collider.size.y / 2;
						body.velocity = Vector3.zero;
					}
				}
			}
		}

		/// <summary>
		/// Two enabled boxes, one of them with a body, that begin to touch get OnTriggerEnter if either
		/// is a trigger, else OnCollisionEnter; when they part, the matching Exit.
		/// </summary>
		static void Contacts()
		{
			var boxes = Object.FindObjectsOfType(typeof (Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (var i = 0; i < boxes.Length; i++)
			{
				for (var j = i + 1; j < boxes.Length; j++)
				{
					if ((boxes[i].rigidbody || boxes[j].rigidbody) && boxes[i].Touches(boxes[j]))
					{
						now.Add((boxes[i], boxes[j]));
					}
				}
			}
			foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)))
			{
				Touch(a, b, "Enter");
			}
			foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)))
			{
				Touch(a, b, "Exit");
			}
			touching = now;
		}

		static void Touch(Collider a, Collider b, string phase)
		{
			var trigger = a.isTrigger || b.isTrigger;
			foreach (var (to, other) in new[] { (a, b), (b, a) })
			{
				foreach (var script in to.gameObject.GetComponents(typeof (MonoBehaviour)))
				{
					Send(script, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object) other : new Collision(other.gameObject));
				}
			}
		}
	}

	/// <summary>
	/// A box of its size around its object's position.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Touches(Collider other)
		{
			var d = transform.position - other.transform.position;
			return Math.Abs(d.x) <= (size.x + other.size.x) / 2 && Math.Abs(d.y) <= (size.y + other.size.y) / 2 && Math.Abs(d.z) <= (size.z + other.size.z) / 2;
		}
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		/// <summary>
		/// Pushes the body away from the point lowered by the upwards modifier, as a force over one
		/// frame on a mass of 1.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			explosionPosition.y -= upwardsModifier;
			velocity = velocity + (transform.position - explosionPosition).normalized * (explosionForce * Time.deltaTime);
		}

		/// <summary>
		/// Torque turns nothing here.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z)
		{
		}
	}

	public class AnimationClip : Object
	{
	}

	public enum WrapMode
	{
		Default,
		Loop,
	}

	public class AnimationState
	{
		public float speed = 1;
		public float time;
		public WrapMode wrapMode;
	}

	public class Animation : Component
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal AnimationState playing;

		public AnimationState this[string name] => states.GetValueOrDefault(name);

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState();
		}

		/// <summary>
		/// Plays the default clip.
		/// </summary>
		public void Play()
		{
			if (this[clip.name] == null)
			{
				AddClip(clip, clip.name);
			}
			Play(clip.name);
		}

		/// <summary>
		/// Makes the clip the playing one; a clip that was not playing starts from 0.
		/// </summary>
		public void Play(string animation)
		{
			var state = states[animation];
			if (playing != state)
			{
				state.time = 0;
				playing = state;
			}
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}
	}

	public class AudioSource : Component
	{
		public float pitch = 1;

		public void Play()
		{
			Console.WriteLine("sound: " + gameObject.name + " plays");
		}

		public void PlayDelayed(float delay)
		{
			Console.WriteLine("sound: " + gameObject.name + " plays in " + delay + " s");
		}

		public void Stop()
		{
			Console.WriteLine("sound: " + gameObject.name + " stops");
		}
	}

	public class GUIText : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Component
	{
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return offsets.GetValueOrDefault(name);
		}
	}
}
