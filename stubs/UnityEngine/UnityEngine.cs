// A plain stand-in for the Unity engine: the members that the scripts call, and a plain frame loop
// (Engine.Frame) that the console start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject();
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.objects.Add(copy);
			return copy;
		}

		public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new();
		public readonly Transform transform = new Transform();

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	/// <summary>
	/// Transform here is a plain class that can be made with new and has no parent or children,
	/// unlike Unity, where it is a Component bound to a GameObject.
	/// </summary>
	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation { get; set; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		private Vector2? target;
		public Vector2 position { get => transform.position; set => transform.position = value; }
		public void MovePosition(Vector2 position) => target = position;

		internal void Step(float seconds)
		{
			position = target ?? position + velocity * seconds;
			target = null;
		}
	}

	public class Collision2D
	{
	}

	public struct Vector2(float x, float y)
	{
		public float x = x, y = y;
		public static Vector2 right => new Vector2(1f, 0f);
		public static Vector2 left => new Vector2(-1f, 0f);
		public static Vector2 up => new Vector2(0f, 1f);
		public static Vector2 down => new Vector2(0f, -1f);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3(float x, float y, float z)
	{
		public float x = x, y = y, z = z;
	}

	// Holds a rotation of the 2D game: an angle about z, in degrees.
	public struct Quaternion
	{
		public float angle;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
		public void SetLookRotation(Vector3 view) => angle = MathF.Atan2(view.y, view.x) * 57.3f;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
		public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
	}

	public static class Time
	{
		public static float timeSinceLevelLoad, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new();
		public static readonly HashSet<KeyCode> keysDown = new();
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public class WaitForSeconds(float seconds)
	{
		public readonly float seconds = seconds;
	}

	public static class Application
	{
		public static event Action quitting;
		/// <summary>
		/// Quit only raises quitting here and leaves the process running, unlike a Unity player
		/// build, which exits.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	public class SerializeField : Attribute
	{
	}

	public static class Engine
	{
		public static List<GameObject> objects = new();
		internal static readonly List<GameObject> destroyed = new();
		internal static int activeScene;
		internal static int? sceneToLoad;
		private static List<(IEnumerator routine, float until)> routines = new();
		private static readonly HashSet<(Rigidbody2D, Rigidbody2D)> touching = new();
		private static float unsimulated;

		// The components of type T on the objects of the running scene.
		public static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

		private static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			// Only non-public methods are found, so a public Update or Start is never called in
			// this stub, unlike Unity, which calls message methods whatever their access.
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, args);
		}

		// Runs the routine up to its next yield; a WaitForSeconds holds it for that much scaled time.
		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, Time.timeSinceLevelLoad + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
			}
		}

		// Runs one frame of the given real length.
		public static void Frame(float seconds)
		{
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour>().Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			float step = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += step;
			for (unsimulated += step; unsimulated >= Time.fixedDeltaTime; unsimulated -= Time.fixedDeltaTime)
			{
				Components<MonoBehaviour>().ForEach(b => Send(b, "FixedUpdate"));
				Physics();
			}
			// Routines started in Update wait for the next frame.
			var waiting = routines;
			routines = new();
			Components<MonoBehaviour>().ForEach(b => Send(b, "Update"));
			routines.AddRange(waiting.Where(r => r.until > Time.timeSinceLevelLoad));
			waiting.Where(r => r.until <= Time.timeSinceLevelLoad).ToList().ForEach(r => Resume(r.routine));
			objects.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			Input.keysDown.Clear();
			if (sceneToLoad is int index)
			{
				activeScene = index;
				sceneToLoad = null;
				Time.timeSinceLevelLoad = 0f;
				routines.Clear();
				touching.Clear();
				objects = SceneManager.scenes[index].build();
			}
		}

		// Moves the bodies, then tells both sides of each new overlap of two unit boxes.
		private static void Physics()
		{
			List<Rigidbody2D> bodies = Components<Rigidbody2D>();
			bodies.ForEach(b => b.Step(Time.fixedDeltaTime));
			foreach (Rigidbody2D a in bodies)
			{
				foreach (Rigidbody2D b in bodies.Where(b => b != a))
				{
					if (Math.Abs(a.position.x - b.position.x) >= 1f || Math.Abs(a.position.y - b.position.y) >= 1f)
					{
						touching.Remove((a, b));
					}
					else if (touching.Add((a, b)))
					{
						// Any two Rigidbody2D within one unit on both axes count as colliding,
						// with no Collider2D needed, unlike Unity; each ordered pair is visited,
						// so both sides get the message.
						a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnCollisionEnter2D", new Collision2D()));
					}
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public int fontSize;
	}
}

namespace UnityEngine.SceneManagement
{
	public record struct Scene(int buildIndex, string name);

	public static class SceneManager
	{
		// The scenes in build order, each a name and the code that builds its objects.
		public static readonly List<(string name, Func<List<GameObject>> build)> scenes = new();
		public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
		public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));
		public static Scene GetActiveScene() => new Scene(Engine.activeScene, scenes[Engine.activeScene].name);
	}
}
