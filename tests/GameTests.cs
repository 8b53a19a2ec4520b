/*
 * Tests the game end to end. Each test's constructor seeds the random generator and reruns
 * Program.Setup, which registers the prefabs and scenes again and leaves the host in the Menu
 * scene. The test then drives frames through Program.Execute and Host.Frame. Helpers load scenes
 * with two frames, spawn resource prefabs, slide a phase's first layer to its end and wait for
 * enemies, so the assertions can read positions, velocities, scene names and the FMOD stub's
 * Playing list. State in static fields, such as the playing sounds and the music slots, carries
 * from one test into the next.
 */
using System.IO;
using System.Linq;
using BrineRo;
using FMODUnity;
using JalleLor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, each through the start's scenes and prefabs, then the rules they rest on.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		// Seeded so that the phases' random spawns come the same in every run.
		UnityEngine.Random.InitState(4);
		// Setup overwrites resources and scenes by key and loads Menu with two frames, so every
		// test starts in the Menu scene.
		Program.Setup();
	}

	[Fact]
	public void MenuPlaysTheBirdSoundtrack()
	{
		// The playing list is static and still holds sounds from earlier tests, so it is cleared
		// before Menu starts its own.
		RuntimeManager.Playing.Clear();
		Load("Menu");
		Assert.Equal(new[] { "event:/Soundtracks/Bird" }, Playing());
	}

	[Fact]
	public void StartButtonLoadsTheGame()
	{
		// Execute runs one frame after the click, and the load happens at the end of that frame.
		Program.Execute("click StartButton");
		Assert.Equal("Game", Host.SceneName);
	}

	[Theory]
	[InlineData("MuteMusic", "event:/Soundtracks/Bird")]
	[InlineData("MuteSound", "event:/Ambience/Birds")]
	public void MuteTogglesShowTheIconAndSilence(string toggle, string sound)
	{
		// Game is loaded first so that the Birds ambience is playing when the Menu toggle for
		// sound acts on it.
		Load("Game");
		Load("Menu");
		Program.Execute("click " + toggle);
		Assert.Equal(toggle, Assert.Single(GameObject.FindObjectsOfType<Mute>()).transform.parent.gameObject.name);
		Assert.Equal(0f, Volume(sound));
		Program.Execute("click " + toggle);
		// FindObjectsOfType sees only active objects, so an empty result means the icon no longer
		// counts as active.
		Assert.Empty(GameObject.FindObjectsOfType<Mute>());
		Assert.Equal(1f, Volume(sound));
		Program.Execute("click " + toggle);
		Program.Execute("click StartButton");
		// The click's frame builds Game, and this frame runs Start there; muted volume must carry
		// over into the new scene's sounds.
		Host.Frame();
		Assert.Equal(0f, Volume(sound));
	}

	[Fact]
	public void GameStartSpawnsTheLayersForThePlayerAndTheCameraFollows()
	{
		Load("Game");
		Background layer = Assert.Single(Manager.CurrentPhase.BackgroundInstances).GetComponent<Background>();
		Assert.Same(Player().GetComponent<Rigidbody2D>(), layer.PlayerBody);
		Assert.Single(GameObject.FindObjectsOfType<GameState>());
		// The camera sits 5 ahead of the player in x.
		Assert.Equal(Player().transform.position.x + 5, Camera.main.transform.position.x);
	}

	[Fact]
	public void LayersBuildARowPerDepthAndSlideAgainstThePlayer()
	{
		Load("Game");
		Transform far = Manager.CurrentPhase.BackgroundInstances[0].transform;
		float x = far.position.x;
		Host.Frame();
		// In one 0.02 s frame, the far layer slides left by 1 × 0.02 × 4 = 0.08, checked to 4
		// digits.
		Assert.Equal(x - 1f * Time.deltaTime * 4, far.position.x, 4);

		Phase courier = GameObject.Instantiate(Manager.PhasePrefabs[2]).GetComponent<Phase>();
		// A separate courier phase, never made current, lays out its rows from x 0.
		courier.SpawnBackgrounds(0);
		Background farLayer = courier.BackgroundInstances[0].GetComponent<Background>();
		Background level = courier.BackgroundInstances[1].GetComponent<Background>();
		// The far row has four instances, 10 apart. The level row has ten instances, each carrying
		// the Level prefab's ground path.
		Assert.Equal(new[] { 0f, 10f, 20f, 30f }, farLayer.Instances.Select(i => i.transform.position.x));
		Assert.All(farLayer.Instances, i => Assert.Equal("BackgroundFar", i.GetComponent<SpriteRenderer>().sortingLayerName));
		Assert.Equal(10, level.Instances.Count);
		Assert.Equal("Level", level.Instances[9].GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.Equal(level.GetComponent<PolygonCollider2D>().GetPath(0), level.Instances[9].GetComponent<PolygonCollider2D>().GetPath(0));
	}

	[Fact]
	public void PigeonFliesRightFlapsAndBirdsComeFromAhead()
	{
		Load("Game");
		Assert.Equal(new[] { "event:/Ambience/Birds", "event:/Soundtracks/Bird" }, Playing());
		Rigidbody2D body = Player().GetComponent<Rigidbody2D>();
		Program.Execute("press");
		Host.Frame();
		Assert.Equal(1f, body.velocity.x);
		// One press frame expected: (250 − 9.81) × 0.02 ≈ 4.804 upward, to 3 digits.
		Assert.Equal((250f - 9.81f) * Time.deltaTime, body.velocity.y, 3);

		Enemy bird = FirstEnemy();
		Assert.Equal("Bird", bird.gameObject.name);
		Assert.Equal(Player().transform.position.x + 20, bird.transform.position.x);
		Host.Frame();
		Assert.Equal(-10f, bird.GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void BottleFloatsDivesSplashesAndMinesComeUnderWater()
	{
		Load("Game");
		ReachPhaseEnd();
		Assert.Equal(new[] { "event:/Ambience/Sea", "event:/Soundtracks/Water" }, Playing());
		GameObject bottle = Player();
		Rigidbody2D body = bottle.GetComponent<Rigidbody2D>();
		// Dropped from y −1.9 at 10 per second, so one step moves it about 0.2 down.
		bottle.transform.position = new Vector3(0f, -1.9f);
		body.velocity = new Vector2(0f, -10f);
		Host.Frame();
		Assert.Single(GameObject.FindObjectsOfType<DeleteAnimation>(), effect => effect.gameObject.name == "Splash");

		bottle.transform.position = new Vector3(0f, -2.5f);
		body.velocity = new Vector2(0f, 0f);
		// Left alone, the bottle rises; holding the button for 10 frames makes it sink.
		Program.Execute("frames 10");
		Assert.True(body.velocity.y > 0);
		bottle.transform.position = new Vector3(0f, -2.5f);
		body.velocity = new Vector2(0f, 0f);
		Program.Execute("hold 10");
		Assert.True(body.velocity.y < 0);

		Enemy mine = FirstEnemy();
		Assert.Equal("Mine", mine.gameObject.name);
		Assert.Equal(bottle.GetComponent<MessageInBottlePlayer>().WaterLine - 3, mine.transform.position.y);
		Host.Frame();
		Assert.Equal(-3f, mine.GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void CourierRunsOnTheGroundAndJumps()
	{
		Rigidbody2D body = CourierOnTheGround();
		Assert.Equal(new[] { "event:/Ambience/Nature", "event:/Soundtracks/Courier" }, Playing());
		// The courier runs on the ground at between 1 and 1.25 per second in x.
		Assert.InRange(body.velocity.x, 1f, 1.25f);
		Program.Execute("press");
		Host.Frame();
		Assert.True(body.velocity.y > 4);
	}

	[Fact]
	public void PhaseEndSwapsPhasePlayerAndScoresAndClearsTheOldPhase()
	{
		Load("Game");
		Phase oldPhase = Manager.CurrentPhase;
		GameObject oldLayer = oldPhase.BackgroundInstances[0];
		GameObject oldPlayer = Player();
		GameObject bird = Spawn("Obstacles/Bird", 20f, 20f);
		// At 5.2 before the first layer's last instance the phase stays, and at 4.9 it changes, so
		// the threshold lies between them.
		oldPlayer.transform.position = new Vector3(LastInstanceX() - 5.2f, 2f);
		Host.Frame();
		Assert.Same(oldPhase, Manager.CurrentPhase);

		// Console output is captured to catch the FMOD stub's start line for the explosion.
		var output = new StringWriter();
		System.Console.SetOut(output);
		oldPlayer.transform.position = new Vector3(LastInstanceX() - 4.9f, 2f);
		Host.Frame();
		Assert.IsType<MessageInBottlePhase>(Manager.CurrentPhase);
		Assert.NotNull(Player().GetComponent<MessageInBottlePlayer>());
		Assert.Equal(1, Manager.score);
		Assert.Equal(1, Singleton<GameState>.Instance.score);
		Transform explosion = Assert.Single(GameObject.FindObjectsOfType<DeleteAnimation>()).transform;
		Assert.Equal((oldPlayer.transform.position.x, oldPlayer.transform.position.y), (explosion.position.x, explosion.position.y));
		Assert.Contains("start event:/SFX/Explosion", output.ToString());
		Assert.Equal(oldPlayer.transform.position.y, Player().transform.position.y);
		// Destroyed objects compare equal to null, so the old phase, layer, player and bird are
		// all gone.
		Assert.True(oldPhase == null && oldLayer == null && oldPlayer == null && bird == null);
		Host.Frame();
		Assert.Equal(Player().transform.position.x + 5, Camera.main.transform.position.x);
	}

	[Fact]
	public void EnemiesMoveLeftAndGoTenBehindThePlayer()
	{
		Load("Game");
		GameObject mine = Spawn("Obstacles/Mine", 3f, 10f);
		mine.GetComponent<Enemy>().speed = 3;
		Program.Execute("frames 2");
		Assert.Equal(-3f, mine.GetComponent<Rigidbody2D>().velocity.x);
		// 10.5 behind the player puts the mine past the 10 limit, so it is gone after one frame.
		mine.transform.position = new Vector3(Player().transform.position.x - 10.5f, 10f);
		Host.Frame();
		Assert.True(mine == null);
	}

	[Fact]
	public void BirdTouchKillsThePlayerAndBlocksTheTransmissionASecondLater()
	{
		Load("Game");
		Vector3 at = Player().transform.position;
		// Two unit squares 0.5 apart overlap, so the bird's trigger fires in the next physics
		// step.
		Spawn("Obstacles/Bird", at.x + 0.5f, at.y);
		Host.Frame();
		Assert.False(Player().GetComponent<SpriteRenderer>().enabled);
		Transform explosion = Assert.Single(GameObject.FindObjectsOfType<DeleteAnimation>()).transform;
		Assert.Equal(Player().transform.position.x, explosion.position.x);
		// 45 frames are 0.9 s and 55 frames are 1.1 s, so the scene change falls between them.
		Program.Execute("frames 45");
		Assert.Equal("Game", Host.SceneName);
		Program.Execute("frames 10");
		Assert.Equal("TransmissionBlocked", Host.SceneName);
	}

	[Fact]
	public void EffectsGoAfterTheirClip()
	{
		// Spawned in the Menu scene: it is still there after 0.4 s and gone after 0.6 s, on each
		// side of its 0.5 s clip.
		GameObject splash = Spawn("Splash", 0f, 0f);
		Program.Execute("frames 20");
		Assert.True(splash != null);
		Program.Execute("frames 10");
		Assert.True(splash == null);
	}

	[Fact]
	public void PhasesFollowEachOtherAndWrap()
	{
		Load("Game");
		// Four phase ends wrap past the courier back to the pigeon and the bottle.
		var order = Enumerable.Range(0, 4).Select(i => { ReachPhaseEnd(); return Manager.CurrentPhase.GetType().Name; }).ToList();
		Assert.Equal(new[] { "MessageInBottlePhase", "CourierPhase", "HomingPigeonPhase", "MessageInBottlePhase" }, order);
	}

	[Fact]
	public void CourierDoesNotJumpWhileMovingVertically()
	{
		Rigidbody2D body = CourierOnTheGround();
		Vector3 at = Player().transform.position;
		// Lifted 3 and falling at 2 per second, the courier must ignore the press, so only gravity
		// acts on it.
		Player().transform.position = new Vector3(at.x, at.y + 3);
		body.velocity = new Vector2(1f, -2f);
		Program.Execute("press");
		Host.Frame();
		Assert.True(body.velocity.y < -2);
	}

	[Fact]
	public void SingletonGivesTheSceneObjectAndAFreshOneAfterALoad()
	{
		Load("Game");
		PhaseManager first = Manager;
		Assert.Same(Assert.Single(GameObject.FindObjectsOfType<PhaseManager>()), first);
		// Loading again destroys the old manager, and Singleton then finds the new scene's own
		// one.
		Load("Game");
		Assert.NotSame(first, Manager);
		Assert.Same(Assert.Single(GameObject.FindObjectsOfType<PhaseManager>()), Manager);
	}

	[Fact]
	public void StartButtonWithAnUnknownSceneChangesNothing()
	{
		StartButton button = Assert.Single(GameObject.FindObjectsOfType<StartButton>());
		// An unknown name makes LoadScene log and leaves no load pending.
		button.SceneName = "Nowhere";
		Program.Execute("click StartButton");
		Assert.Equal("Menu", Host.SceneName);
		Assert.True(button != null);
	}

	private static PhaseManager Manager
	{
		get { return Singleton<PhaseManager>.Instance; }
	}

	private static GameObject Player()
	{
		return Manager.CurrentPlayer;
	}

	private static void Load(string scene)
	{
		// The first frame performs the load, and the second runs Start on the new objects.
		SceneManager.LoadScene(scene);
		Host.Frame();
		Host.Frame();
	}

	private static string[] Playing()
	{
		return RuntimeManager.Playing.Select(sound => sound.Path).ToArray();
	}

	private static float Volume(string path)
	{
		// Single throws unless exactly one playing sound has that path.
		return RuntimeManager.Playing.Single(sound => sound.Path == path).Volume;
	}

	private static GameObject Spawn(string path, float x, float y)
	{
		GameObject spawned = GameObject.Instantiate(Resources.Load<GameObject>(path));
		spawned.transform.position = new Vector3(x, y);
		return spawned;
	}

	private static float LastInstanceX()
	{
		return Manager.CurrentPhase.BackgroundInstances[0].GetComponent<Background>().Instances.Last().transform.position.x;
	}

	// Slides the phase's first layer until its last instance is under 5 ahead of the player, as in play,
	// then runs the frame that changes the phase and the next phase's first frame.
	private static void ReachPhaseEnd()
	{
		Transform layer = Manager.CurrentPhase.BackgroundInstances[0].transform;
		float ahead = LastInstanceX() - Player().transform.position.x;
		// If the last instance is 30 ahead of the player, the layer moves 25.1 to the left,
		// leaving it 4.9 ahead.
		layer.position = new Vector3(layer.position.x - ahead + 4.9f, layer.position.y);
		Host.Frame();
		Host.Frame();
	}

	private static Rigidbody2D CourierOnTheGround()
	{
		Load("Game");
		ReachPhaseEnd();
		ReachPhaseEnd();
		// 50 frames (1 s) let the courier fall onto the ground slab and settle with no vertical
		// speed.
		Program.Execute("frames 50");
		Rigidbody2D body = Player().GetComponent<Rigidbody2D>();
		Assert.Equal(0f, body.velocity.y);
		return body;
	}

	// The first enemy that the current phase spawns.
	private static Enemy FirstEnemy()
	{
		// Waits at most 200 frames (4 s) for a spawn before asserting there is exactly one enemy.
		for (int frame = 0; frame < 200 && GameObject.FindObjectsOfType<Enemy>().Length == 0; frame++)
		{
			Host.Frame();
		}
		return Assert.Single(GameObject.FindObjectsOfType<Enemy>());
	}
}
