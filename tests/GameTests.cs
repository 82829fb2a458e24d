/*
 * xUnit checks that drive the game through Program's scene list and Engine.Frame, setting input
 * axes and keys directly. They check the menu buttons, the Escape key, player movement and
 * clamping, spike spawning and crossing, the score text, and the slow motion after a hit. Engine,
 * Time and Input are static, so every test starts through Load, which rebuilds the scene list,
 * clears the axes and swaps in fresh scene objects. Load's frame builds the scene only at its end,
 * so Start runs on the next frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

public class GameTests
{
	// Loads a scene as the start builds it, with the clock at 0.
	private static T Load<T>(string scene) where T : Object
	{
		// AddScenes clears the list before refilling it, so calling it in every test never stacks
		// duplicate scenes.
		AddScenes();
		Input.axes.Clear();
		SceneManager.LoadScene(scene);
		// A zero-length frame performs the queued load and resets timeSinceLevelLoad to 0 without
		// moving anything.
		Engine.Frame(0f);
		return GameObject.FindObjectOfType<T>();
	}

	[Fact]
	public void MenuLoadsALevelAndQuits()
	{
		Main_Menu_Scripts menu = Load<Main_Menu_Scripts>("Main_Menu");
		bool quit = false;
		Application.quitting += () => quit = true;
		menu.Quit();
		Assert.True(quit);
		menu.AllSides();
		// AllSides only queues the load, so this frame applies it; index 3 is Game3, whose four
		// rows of nine give the 36 spawn points.
		Engine.Frame(1f / 60f);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(36, GameObject.FindObjectOfType<Spike_Spawner>().spawnPoints.Length);
	}

	[Fact]
	public void EscapeGoesBackToTheMenu()
	{
		GameManager manager = Load<GameManager>("Game2");
		// This second zero frame runs Start for the new scene's behaviours, because Load's frame
		// built them after its Start pass.
		Engine.Frame(0f);
		manager.EndGame();
		Input.keysDown.Add(KeyCode.Escape);
		Engine.Frame(1f / 60f);
		Assert.Equal(("Main_Menu", 1f, 0.02f), (SceneManager.GetActiveScene().name, Time.timeScale, Time.fixedDeltaTime));
	}

	[Fact]
	public void PlayerMovesBySpeedEachSecondAndStopsAtTheEdge()
	{
		Player_Movement player = Load<Player_Movement>("Game1");
		player.speed = 2f;
		Input.axes["Horizontal"] = 1f;
		Input.axes["Vertical"] = -1f;
		Run(1f);
		// The tolerance allows for a whole number of 1/60 frames turning into 0.02 physics steps.
		Assert.InRange(player.transform.position.x, 1.95f, 2.05f);
		Assert.InRange(player.transform.position.y, -2.05f, -1.95f);
		Run(2f);
		// Two more seconds at speed 2 would reach 6 on x and -6 on y, so the exact 5 and -5 show
		// the player is held at the field's edge.
		Assert.Equal(new Vector3(5f, -5f, 0f), player.transform.position);
	}

	[Fact]
	public void SpikesAppearAtSpawnPointsAndAWaveHoldsOneMoreAfterTenSeconds()
	{
		Spike_Spawner spawner = Load<Spike_Spawner>("Game1");
		// The player waits at the edge, beside the lanes.
		Input.axes["Horizontal"] = 1f;
		HashSet<Spike_Movement> seen = new();
		List<float> appeared = new();
		// Each new spike is seen on the frame it appears, so its position must still match a spawn
		// point exactly.
		while (Time.timeSinceLevelLoad < 13.5f)
		{
			Engine.Frame(1f / 60f);
			foreach (Spike_Movement spike in Spikes().Where(seen.Add))
			{
				Assert.Contains(spawner.spawnPoints, p => p.position.Equals(spike.transform.position));
				appeared.Add(Time.timeSinceLevelLoad);
			}
		}
		Assert.Single(appeared, t => t < 4f);
		// One spike before 4 seconds and two after 10 pin the wave size growing by one after ten
		// seconds.
		Assert.Equal(2, appeared.Count(t => t > 10f));
	}

	[Fact]
	public void SpikeCrossesFasterLaterAndScoresWhenItLeaves()
	{
		Score score = Load<Score>("Game1");
		Input.axes["Horizontal"] = 1f;
		Run(3f);
		Spike_Movement first = Spikes().Single();
		float y = first.transform.position.y;
		Run(1f);
		// Game1 spawns only in the top row, so the spike falls along -y and covers its speed in
		// one second.
		Assert.InRange(first.transform.position.y, y - first.speed - 0.05f, y - first.speed + 0.05f);
		// The score must stay 0 while the spike exists and turn 1 after it leaves past y = -6.
		while (Engine.objects.Contains(first.gameObject))
		{
			Assert.Equal(0f, score.score);
			Engine.Frame(1f / 60f);
		}
		Assert.True(first.transform.position.y < -6f);
		Assert.Equal(1f, score.score);
		Assert.True(Spikes().Last().speed > 1.5f);
	}

	[Fact]
	public void SpikesFromEachSideCrossToTheOtherBeforeTheyAreRemoved()
	{
		Spike_Spawner spawner = Load<Spike_Spawner>("Game3");
		GameObject.FindObjectOfType<Player_Movement>().transform.position = new Vector3(5f, 5f, 0f);
		// From the top, bottom, left and right.
		List<GameObject> spikes = new[] { 2, 15, 24, 29 }.Select(i => Object.Instantiate(spawner.spike, spawner.spawnPoints[i].position, Quaternion.identity)).ToList();
		Run(11f);
		Vector3[] at = spikes.Select(s => s.transform.position).ToArray();
		Assert.True(at[0].y < -4f && at[1].y > 4f && at[2].x > 4f && at[3].x < -4f);
		Run(2f);
		Assert.Empty(spikes.Intersect(Engine.objects));
	}

	[Fact]
	public void EachSpikeShortensTheSpawnGapWhileItIsOverOne()
	{
		Spike_Spawner spawner = Load<Spike_Spawner>("Game1");
		Run(2.5f);
		Assert.InRange(spawner.timeBetweenSpawns, 2.994f, 2.996f);
		// Setting the gap to 1 checks that further spikes no longer shorten it.
		spawner.timeBetweenSpawns = 1f;
		Run(3f);
		Assert.Equal(2, Spikes().Count);
		Assert.Equal(1f, spawner.timeBetweenSpawns);
	}

	[Fact]
	public void ScoreTextShrinksPast999AndPast9999()
	{
		Score score = Load<Score>("Game1");
		foreach ((float value, int size) in new[] { (999f, 300), (1000f, 250), (9999f, 250), (10000f, 200) })
		{
			score.score = value;
			// A zero frame runs Update so the text and font size follow the new score without
			// advancing the clock.
			Engine.Frame(0f);
			Assert.Equal((value.ToString(), size), (score.scoreText.text, score.scoreText.fontSize));
		}
	}

	[Fact]
	public void HitSlowsTimeThenReloadsTheLevelAboutOneSecondLater()
	{
		Spike_Spawner spawner = Load<Spike_Spawner>("Game1");
		Score score = GameObject.FindObjectOfType<Score>();
		score.score = 5f;
		// Above the player, who waits at the middle.
		Object.Instantiate(spawner.spike, spawner.spawnPoints[4].position, Quaternion.identity);
		Run(5.5f);
		// fixedDeltaTime is cut by the same factor of ten as timeScale, and the same Score object
		// shows that the level has not reloaded yet.
		Assert.Equal((0.1f, 0.02f / 10f), (Time.timeScale, Time.fixedDeltaTime));
		Assert.Same(score, GameObject.FindObjectOfType<Score>());
		Run(1f);
		// After another real second the level has reloaded, so a new Score object reads 0 and the
		// clock values are back at 1 and 0.02.
		Assert.Equal((1f, 0.02f, 0f), (Time.timeScale, Time.fixedDeltaTime, GameObject.FindObjectOfType<Score>().score));
	}
}
