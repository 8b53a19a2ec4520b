// The start: the host's part. It builds in code the prefabs and scenes that the engine's editor would
// hold, registers them with the engine stand-in, loads "Menu" and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using JalleLor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game without the engine. Main reads commands, Execute turns each into frames, button
/// states or clicks, and Status describes the scene after every step.
/// </summary>
public static class Program
{
	/// <summary>
	/// Prints the Menu status once, then one status line per command, until input ends or a line
	/// reads "quit" (surrounding spaces are ignored).
	/// </summary>
	public static void Main()
	{
		Setup();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(Execute(line));
		}
	}

	/// <summary>
	/// Registers the resources, phase prefabs and scenes, then loads "Menu" and runs its first frame.
	/// </summary>
	public static void Setup()
	{
		Host.Resource("Explosion", EffectPrefab("Explosion"));
		Host.Resource("Splash", EffectPrefab("Splash"));
		Host.Resource("Obstacles/Bird", EnemyPrefab("Bird"));
		Host.Resource("Obstacles/Mine", EnemyPrefab("Mine"));
		// The pigeon prefab is kept in a local as well as registered, because the Game scene
		// instantiates it directly as the first player; only it gets an Animator.
		GameObject pigeon = PlayerPrefab<HomingPigeon>("HomingPigeon");
		pigeon.AddComponent<Animator>();
		Host.Resource("Players/HomingPigeon", pigeon);
		Host.Resource("Players/MessageInBottlePlayer", PlayerPrefab<MessageInBottlePlayer>("MessageInBottlePlayer"));
		Host.Resource("Players/CourierPlayer", PlayerPrefab<CourierPlayer>("CourierPlayer"));

		// The courier's Level layer carries the ground: a slab whose top is 3 below the origin.
		GameObject level = LayerPrefab(Background.Depth.Level);
		level.AddComponent<PolygonCollider2D>().SetPath(0, Square(-5f, -10f, 5f, -3f));
		// The manager gets the phases in this order, and the Game scene starts with the first,
		// whose player path is the pigeon's; only the courier phase carries the Level layer with
		// the ground.
		GameObject[] phases =
		{
			PhasePrefab<HomingPigeonPhase>("Players/HomingPigeon", LayerPrefab(Background.Depth.Far)),
			PhasePrefab<MessageInBottlePhase>("Players/MessageInBottlePlayer", LayerPrefab(Background.Depth.Far)),
			PhasePrefab<CourierPhase>("Players/CourierPlayer", LayerPrefab(Background.Depth.Far), level)
		};

		// Each builder runs when its scene is loaded, after the previous scene's objects are
		// destroyed, so every load creates fresh objects.
		Host.Scene("Menu", () =>
		{
			new GameObject("Camera").AddComponent<Camera>();
			new GameObject("StartButton").AddComponent<StartButton>().SceneName = "Game";
			ToggleWithIcon<MuteMusic>("MuteMusic");
			ToggleWithIcon<MuteSound>("MuteSound");
			new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
		});
		Host.Scene("Game", () =>
		{
			new GameObject("Camera").AddComponent<Camera>().gameObject.AddComponent<FollowGameObject>();
			PhaseManager manager = new GameObject("PhaseManager").AddComponent<PhaseManager>();
			manager.PhasePrefabs = phases;
			// The phase and the player are set on the manager before the Initializer object
			// exists.
			manager.CurrentPhase = GameObject.Instantiate(phases[0]).GetComponent<Phase>();
			manager.CurrentPlayer = GameObject.Instantiate(pigeon);
			new GameObject("Initializer").AddComponent<Initializer>();
		});
		Host.Scene("TransmissionBlocked", () =>
		{
			new GameObject("Camera").AddComponent<Camera>();
			new GameObject("StartButton").AddComponent<StartButton>().SceneName = "Game";
		});
		// LoadScene only marks Menu: the first frame builds it at its end, and the second runs the
		// new objects' Start and Update.
		SceneManager.LoadScene("Menu");
		Host.Frame();
		Host.Frame();
	}

	/// <summary>
	/// Runs one command and returns the status line, or says what it did not know.
	/// </summary>
	public static string Execute(string line)
	{
		// Splitting into at most two parts keeps a click name whole. The count is the second word
		// when it parses, else 1: "hold 10" gives 10, while "frames x" and "press" give 1.
		string[] words = line.Trim().Split(' ', 2);
		int count;
		if (words.Length < 2 || !int.TryParse(words[1], out count))
		{
			count = 1;
		}
		switch (words[0])
		{
			case "frames":
				Frames(count);
				break;
			case "press":
			case "hold":
				Input.SetButton("Action", true);
				// "press" holds Action for exactly one frame, the one where GetButtonDown is true,
				// whatever count was typed; "hold N" keeps it down for N frames; both release it
				// afterwards.
				Frames(words[0] == "press" ? 1 : count);
				Input.SetButton("Action", false);
				break;
			case "click":
				string name = words.Length > 1 ? words[1] : "";
				// Every active behaviour that handles clicks on an object with that name gets the
				// click, so two objects sharing a name both receive it.
				List<IPointerClickHandler> handlers = GameObject.FindObjectsOfType<MonoBehaviour>()
					.Where(b => b.gameObject.name == name).OfType<IPointerClickHandler>().ToList();
				if (handlers.Count == 0)
				{
					return "nothing to click is named '" + name + "'";
				}
				handlers.ForEach(handler => handler.OnPointerClick(new PointerEventData()));
				// A frame follows the click so that a scene load asked for by a handler takes
				// effect before the status is read.
				Host.Frame();
				break;
			default:
				return "unknown command '" + line + "': frames N, press, hold N, click NAME or quit";
		}
		return Status();
	}

	public static string Status()
	{
		var parts = new List<string> { "scene " + Host.SceneName };
		PhaseManager manager = GameObject.FindObjectsOfType<PhaseManager>().FirstOrDefault();
		// The game details appear only where a PhaseManager holds a player, which the Game scene
		// sets up; elsewhere the line shows the scene, effects, sounds and toggles.
		if (manager != null && manager.CurrentPlayer != null)
		{
			Rigidbody2D body = manager.CurrentPlayer.GetComponent<Rigidbody2D>();
			// Sums the score of every GameState in the scene, giving 0 when there is none.
			parts.Add("score " + GameObject.FindObjectsOfType<GameState>().Sum(state => state.score));
			parts.Add("phase " + manager.CurrentPhase.GetType().Name);
			parts.Add("player " + manager.CurrentPlayer.name + " at " + Format(body.transform.position) + " moving " + Format(body.velocity));
			parts.Add("camera x " + Camera.main.transform.position.x.ToString("0.00"));
		}
		foreach (Component thing in GameObject.FindObjectsOfType<Enemy>().Concat<Component>(GameObject.FindObjectsOfType<DeleteAnimation>()))
		{
			parts.Add(thing.gameObject.name + " at " + Format(thing.transform.position));
		}
		parts.AddRange(RuntimeManager.Playing.Select(sound => sound.Path + " volume " + sound.Volume));
		parts.AddRange(GameObject.FindObjectsOfType<ToggleButton>().Select(toggle => toggle.gameObject.name + (toggle.Toggled ? " on" : " off")));
		return string.Join(" | ", parts);
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Frame();
		}
	}

	private static string Format(Vector2 v)
	{
		return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";
	}

	private static Vector2[] Square(float left, float bottom, float right, float top)
	{
		// Corners run bottom-left, bottom-right, top-right, top-left; (-0.5, -0.5, 0.5, 0.5) is
		// the unit square centred on the object.
		return new[] { new Vector2(left, bottom), new Vector2(right, bottom), new Vector2(right, top), new Vector2(left, top) };
	}

	// A unit square with a blank sprite, a body and a collider.
	private static GameObject BodyPrefab(string name)
	{
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(1f, 1f);
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<PolygonCollider2D>().SetPath(0, Square(-0.5f, -0.5f, 0.5f, 0.5f));
		return prefab;
	}

	private static GameObject PlayerPrefab<T>(string name) where T : GenericPlayer
	{
		GameObject prefab = BodyPrefab(name);
		prefab.AddComponent<T>();
		return prefab;
	}

	private static GameObject EnemyPrefab(string name)
	{
		GameObject prefab = BodyPrefab(name);
		// With no gravity, enemies keep the height they are placed at. A trigger collider gets
		// OnTriggerEnter2D on contact and is never pushed out of solid colliders.
		prefab.GetComponent<Rigidbody2D>().gravityScale = 0f;
		prefab.GetComponent<PolygonCollider2D>().isTrigger = true;
		prefab.AddComponent<Enemy>();
		return prefab;
	}

	private static GameObject EffectPrefab(string name)
	{
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(1f, 1f);
		// A clip of 0.5 s lasts 25 frames at the host's 0.02 s step.
		prefab.AddComponent<Animation>().clip = new AnimationClip { length = 0.5f };
		prefab.AddComponent<DeleteAnimation>();
		return prefab;
	}

	private static GameObject LayerPrefab(Background.Depth depth)
	{
		GameObject prefab = Host.Prefab(depth + "Layer");
		Background layer = prefab.AddComponent<Background>();
		layer.RenderDepth = depth;
		layer.Variations = new[] { new Sprite(10f, 1f) };
		return prefab;
	}

	private static GameObject PhasePrefab<T>(string playerPrefabpath, params GameObject[] layers) where T : Phase
	{
		GameObject prefab = Host.Prefab(typeof(T).Name);
		Phase phase = prefab.AddComponent<T>();
		phase.playerPrefabpath = playerPrefabpath;
		// The layers keep the order given, so the courier's Far layer comes before its Level
		// layer.
		phase.BackgroundPrefabs = layers;
		return prefab;
	}

	// The icon comes first: the button finds it in Awake.
	private static void ToggleWithIcon<T>(string name) where T : ToggleButton
	{
		GameObject button = new GameObject(name);
		new GameObject("Mute").AddComponent<Mute>().transform.parent = button.transform;
		button.AddComponent<T>();
	}
}
