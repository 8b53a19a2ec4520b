// Stand-in for the Unity engine: the frame loop, messages, prefabs, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// What the engine's player and editor do: the host registers prefabs and scenes here and runs frames.
	/// </summary>
	public static class Host
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> scene = new List<GameObject>();

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static string sceneToLoad;

		private static readonly List<(Object target, float time)> destroys = new List<(Object target, float time)>();

		private static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour owner, IEnumerator routine)>();

		private static float clock;

		public static string SceneName { get; private set; }

		/// <summary>
		/// A GameObject kept outside the scene: it gets no messages and is only copied by Instantiate.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			prefab.inScene = false;
			return prefab;
		}

		public static void Resource(string path, Object asset)
		{
			Resources.assets[path] = asset;
		}

		public static void Scene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour behaviour in Running().Where(b => b.started))
			{
				Send(behaviour, "Update");
			}
			foreach (var coroutine in coroutines.ToList())
			{
				// A coroutine ends here only when its owner is destroyed or the routine finishes;
				// unlike Unity, deactivating the owner's GameObject does not stop it.
				if (coroutine.owner == null || !coroutine.routine.MoveNext())
				{
					coroutines.Remove(coroutine);
				}
			}
			clock += Time.deltaTime;
			List<(Object target, float time)> due;
			while ((due = destroys.FindAll(d => d.time <= clock)).Count > 0)
			{
				foreach (var d in due)
				{
					destroys.Remove(d);
					Kill(d.target);
				}
			}
			Input.EndFrame();
			if (sceneToLoad != null)
			{
				foreach (GameObject go in scene.ToList())
				{
					Kill(go);
				}
				destroys.Clear();
				SceneName = sceneToLoad;
				sceneToLoad = null;
				scenes[SceneName]();
			}
		}

		private static List<MonoBehaviour> Running()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		/// <summary>
		/// Calls the message on the most derived declaration of a MonoBehaviour, whatever its access.
		/// </summary>
		internal static void Send(Component component, string message, params object[] args)
		{
			if (!(component is MonoBehaviour))
			{
				return;
			}
			for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, Declared);
				if (method != null)
				{
					try
					{
						method.Invoke(component, args);
					}
					catch (TargetInvocationException e)
					{
						Console.WriteLine(e.InnerException);
					}
					return;
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				coroutines.Add((owner, routine));
			}
		}

		internal static void Destroy(Object target, float seconds)
		{
			if ((object)target != null)
			{
				destroys.Add((target, clock + seconds));
			}
		}

		private static void Kill(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
				{
					Kill(child.gameObject);
				}
				foreach (Component component in go.components.ToList())
				{
					Kill(component);
				}
				scene.Remove(go);
			}
			else
			{
				Component component = (Component)target;
				Send(component, "OnDestroy");
				component.gameObject.components.Remove(component);
			}
			target.destroyed = true;
		}

		/// <summary>
		/// Copies the hierarchy into the scene: new components, fields copied with references inside the
		/// hierarchy pointing at the copy and lists and arrays copied, then Awake.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			var copies = new Dictionary<object, object>();
			var objects = new List<GameObject>();
			CreateCopies(original, copies, objects);
			foreach (var pair in copies)
			{
				for (Type type = pair.Key.GetType(); type != null; type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(Declared))
					{
						field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
					}
				}
			}
			foreach (GameObject go in objects)
			{
				go.inScene = true;
				scene.Add(go);
			}
			foreach (GameObject go in objects)
			{
				foreach (Component component in go.components.ToList())
				{
					Send(component, "Awake");
				}
			}
			return (GameObject)copies[original];
		}

		private static void CreateCopies(GameObject original, Dictionary<object, object> copies, List<GameObject> objects)
		{
			GameObject copy = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			copies[original] = copy;
			objects.Add(copy);
			foreach (Component component in original.components)
			{
				copies[component] = Activator.CreateInstance(component.GetType(), true);
			}
			foreach (Transform child in original.transform.children)
			{
				CreateCopies(child.gameObject, copies, objects);
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> copies)
		{
			if (value is Object && copies.TryGetValue(value, out object copy))
			{
				return copy;
			}
			if (value is Array array)
			{
				Array items = (Array)array.Clone();
				for (int i = 0; i < items.Length; i++)
				{
					items.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return items;
			}
			if (value is IList list)
			{
				IList items = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list)
				{
					items.Add(CopyValue(item, copies));
				}
				return items;
			}
			return value;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset as T : null;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Unity's deltaTime varies with each frame's real duration; here every frame is a fixed
		/// 0.02 s.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>();

		private static HashSet<string> heldBefore = new HashSet<string>();

		/// <summary>
		/// Set by the host: whether the button is held in the frames that follow.
		/// </summary>
		public static void SetButton(string name, bool isHeld)
		{
			if (isHeld)
			{
				held.Add(name);
			}
			else
			{
				held.Remove(name);
			}
		}

		/// <summary>
		/// Unity throws an ArgumentException for a button name that is not set up in its input
		/// manager; this stub returns false for any name not held.
		/// </summary>
		public static bool GetButton(string name)
		{
			return held.Contains(name);
		}

		public static bool GetButtonDown(string name)
		{
			return held.Contains(name) && !heldBefore.Contains(name);
		}

		internal static void EndFrame()
		{
			heldBefore = new HashSet<string>(held);
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static float value
		{
			// Unity's value can return 1.0; NextDouble here stays below 1.
			get { return (float)generator.NextDouble(); }
		}

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Loads the registered scene at the end of the frame; an unknown name changes nothing.
		/// </summary>
		public static void LoadScene(string name)
		{
			if (name != null && Host.scenes.ContainsKey(name))
			{
				Host.sceneToLoad = name;
			}
			else
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered with the host");
			}
		}
	}
}
