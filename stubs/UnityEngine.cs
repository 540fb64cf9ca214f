// Stand-in for the Unity engine (UnityEngine), which is not to be had here: the types and members
// that the game's scripts call, with Unity's messages and coroutines, and Engine, the frame loop that
// Unity's player runs. Nothing is drawn; bodies only move by their velocity; sound is a console line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;

		public override int GetHashCode() => base.GetHashCode();

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in GameObject.all)
				if (go.activeInHierarchy && go.GetComponent(type) is Component found)
					return found;
			return null;
		}

		// Copies the object with its components and children, unparented; an active copy wakes at once.
		public static GameObject Instantiate(GameObject original)
		{
			// Fields are copied as they are, so a copied component that pointed at the original's
			// children still points at the originals, unlike Unity, which redirects such
			// references to the copies.
			var copy = original.Copy();
			copy.Refresh();
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			all.Add(this);
			transform = Add(new Transform());
		}

		public Transform transform { get; private set; }

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			Refresh();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = Add(new T());
			if (component is Transform replacement) {
				replacement.position = transform.position;
				replacement.localScale = transform.localScale;
				components.Remove(transform);
				transform = replacement;
			}
			Refresh();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		T Add<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal void SetParent(GameObject newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			Refresh();
		}

		internal GameObject Copy()
		{
			var copy = new GameObject(name) { active = active };
			copy.components.Clear();
			foreach (var component in components) {
				var clone = copy.Add(component.Copy());
				if (clone is Transform t)
					copy.transform = t;
			}
			foreach (var child in children) {
				var childCopy = child.Copy();
				childCopy.parent = copy;
				copy.children.Add(childCopy);
			}
			return copy;
		}

		// Sends Awake, OnEnable and OnDisable where the object's state in the hierarchy has changed.
		internal void Refresh()
		{
			if (Engine.loading || destroyed)
				return;
			foreach (var component in components.ToArray())
				(component as MonoBehaviour)?.Refresh();
			foreach (var child in children.ToArray())
				child.Refresh();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled {
			get => _enabled;
			set { _enabled = value; gameObject.Refresh(); }
		}

		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		List<Coroutine> routines = new List<Coroutine>();

		MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal void Send(string message)
		{
			try {
				Method(message)?.Invoke(this, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal void Refresh()
		{
			if (isActiveAndEnabled && !live) {
				if (!awoken) {
					awoken = true;
					Send("Awake");
					// An object that its own Awake hid gets nothing more until it is shown.
					if (!isActiveAndEnabled || live)
						return;
				}
				live = true;
				Send("OnEnable");
			} else if (!isActiveAndEnabled && live) {
				live = false;
				Send("OnDisable");
				StopAllCoroutines();
			}
		}

		internal override Component Copy()
		{
			var copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.live = copy.started = false;
			copy.routines = new List<Coroutine>();
			return copy;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Method(methodName).Invoke(this, null), methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var coroutine = new Coroutine(routine, methodName);
			coroutine.Step();
			if (!coroutine.done)
				routines.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var coroutine in routines.Where(r => r.name == methodName))
				coroutine.done = true;
		}

		public void StopAllCoroutines()
		{
			routines.ForEach(r => r.done = true);
			routines.Clear();
		}

		internal void StepCoroutines()
		{
			foreach (var coroutine in routines.ToArray())
				if (!coroutine.done && coroutine.Ready())
					coroutine.Step();
			routines.RemoveAll(r => r.done);
		}
	}

	public sealed class Coroutine
	{
		internal readonly string name;
		internal bool done;
		readonly IEnumerator routine;

		internal Coroutine(IEnumerator routine, string name)
		{
			this.routine = routine;
			this.name = name;
		}

		/// <summary>
		/// A WaitForSeconds counts from when it was constructed, so a reused instance waits no time
		/// the second time, unlike Unity, which counts from each yield.
		/// </summary>
		internal bool Ready() => routine.Current switch {
			WaitForSeconds wait => Time.time >= wait.until - 0.0001f,
			Coroutine other => other.done,
			_ => true
		};

		internal void Step()
		{
			if (!routine.MoveNext())
				done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float until;

		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}

	// The frame loop of Unity's player.
	public static class Engine
	{
		internal static bool loading;

		// Starts a new scene: every object is destroyed, build makes the new ones as the inspector
		// holds them, and then the active ones get Awake and OnEnable.
		public static void LoadScene(Action build)
		{
			foreach (var go in GameObject.all) {
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			GameObject.all.Clear();
			loading = true;
			try {
				build();
			} finally {
				loading = false;
			}
			foreach (var go in GameObject.all.Where(g => g.parent == null).ToArray())
				go.Refresh();
		}

		public static void Frame()
		{
			// Every frame lasts exactly 0.02 seconds and FixedUpdate runs once per frame, unlike
			// Unity, where deltaTime varies and the fixed step runs on its own clock.
			Time.deltaTime = Time.fixedDeltaTime;
			Time.time += Time.deltaTime;
			var behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (var b in behaviours.Where(b => b.live && !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			// Bodies move only by their velocity, with no gravity, drag or collisions, unlike
			// Unity, where a Rigidbody2D falls under gravity by default.
			foreach (var body in GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null))
				body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
			foreach (var message in new[] { "FixedUpdate", "Update" })
				foreach (var b in behaviours)
					if (b.live && b.started && !b.destroyed)
						b.Send(message);
			foreach (var b in behaviours)
				b.StepCoroutines();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime => 0.02f;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent => gameObject.parent?.transform;

		/// <summary>
		/// worldPositionStays is ignored and position never follows the parent, unlike Unity, where
		/// moving a parent moves its children.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays) => gameObject.SetParent(newParent?.gameObject);

		public Transform GetChild(int index) => gameObject.children[index].transform;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		/// <summary>
		/// rect is taken straight from sizeDelta, unlike Unity, where anchors and the parent's size
		/// also count.
		/// </summary>
		public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
	}

	public struct Rect
	{
		public float width, height;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => $"({x:0.##}, {y:0.##})";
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

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static float Sqrt(float f) => (float)Math.Sqrt(f);

		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 1;

		// Orthographic: viewport 0..1 spans the camera's position plus or minus its half-size.
		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			// Always orthographic, unlike Unity, where a new Camera is perspective by default.
			var p = transform.position;
			return new Vector3(
				p.x + (viewport.x * 2 - 1) * orthographicSize * aspect,
				p.y + (viewport.y * 2 - 1) * orthographicSize,
				p.z + viewport.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	// The speaker: a sound started while the listener is not paused is one line on the console.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// playOnAwake is never acted on here, unlike Unity, where an enabled source with a clip
		/// plays it on awake.
		/// </summary>
		public bool playOnAwake = true;
		public bool loop;
		public float pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Speak(clip);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip oneShot) => Speak(oneShot);

		void Speak(AudioClip sound)
		{
			if (!AudioListener.pause)
				Console.WriteLine($"  sound: {name} plays {sound?.name} at pitch {pitch:0.00}");
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, unlike Unity, where AddComponent also adds the required component.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}
}
