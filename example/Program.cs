// The console start: it does the engine's part, building the scenes, feeding typed input and printing
// what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// These are the names of public methods on Main_Menu_Scripts that Main invokes by reflection
	/// when a typed word matches one of them while the menu exists.
	/// </summary>
	private static readonly string[] buttons = { "Falling", "Falling_Rising", "AllSides", "Quit" };

	// Lists the scenes in build order; the levels have one, two and four rows of spawn points.
	public static void AddScenes()
	{
		SceneManager.scenes.Clear();
		SceneManager.scenes.Add(("Main_Menu", () => Build(0)));
		for (int level = 1; level <= 3; level++)
		{
			// Level 3 gets four rows, so levels 1, 2 and 3 have 9, 18 and 36 spawn points.
			int rows = level == 3 ? 4 : level;
			// rows is declared inside the loop, so each lambda keeps its own value. The scene's
			// objects are built fresh on every load.
			SceneManager.scenes.Add(("Game" + level, () => Build(rows)));
		}
	}

	private static List<GameObject> Build(int rows)
	{
		GameObject manager = new GameObject();
		if (rows == 0)
		{
			manager.AddComponent<Main_Menu_Scripts>();
			return new List<GameObject> { manager };
		}
		manager.AddComponent<GameManager>();
		Text scoreText = new GameObject().AddComponent<Text>();
		scoreText.text = "0";
		scoreText.fontSize = 300;
		manager.AddComponent<Score>().scoreText = scoreText;
		GameObject player = new GameObject();
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Player_Movement>();
		GameObject spawner = new GameObject();
		Spike_Spawner spikes = spawner.AddComponent<Spike_Spawner>();
		// The template is not in the returned list, so it never joins Engine.objects or runs;
		// spikes are copies of it.
		spikes.spike = new GameObject();
		spikes.spike.AddComponent<Rigidbody2D>();
		spikes.spike.AddComponent<Spike_Movement>();
		// Rows of nine just outside the 5 by 5 field: top, bottom, left, right.
		spikes.spawnPoints = Enumerable.Range(0, 9 * rows).Select(i =>
		{
			// i % 9 gives the place along the row, from -4 to 4, and i / 9 picks the side. For
			// example, i = 13 gives (0, -6) on the bottom row, and i = 20 gives (-6, -2) on the
			// left column.
			float along = i % 9 - 4f, side = i / 9 % 2 == 0 ? 6f : -6f;
			return new Transform { position = i < 18 ? new Vector3(along, side, 0f) : new Vector3(-side, along, 0f) };
		}).ToArray();
		return new List<GameObject> { manager, player, spawner };
	}

	// Runs frames of 1/60 second.
	public static void Run(float seconds)
	{
		// The frame count is truncated, so 2.5 seconds runs 150 frames.
		for (int frames = (int)(seconds * 60f); frames > 0; frames--)
		{
			Engine.Frame(1f / 60f);
		}
	}

	public static List<Spike_Movement> Spikes() => Engine.Components<Spike_Movement>();

	public static void Main()
	{
		AddScenes();
		bool quit = false;
		Application.quitting += () => quit = true;
		SceneManager.LoadScene("Main_Menu");
		// A zero frame carries out the queued menu load before the first command.
		Engine.Frame(0f);
		// Input ends at end of stream or once Quit raises Application.quitting.
		for (string line; !quit && (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.FirstOrDefault();
			Main_Menu_Scripts menu = GameObject.FindObjectOfType<Main_Menu_Scripts>();
			if (command == "wait")
			{
				// The command "wait T [h] [v]" holds the axes for T seconds and then clears them;
				// an omitted axis is 0.
				Input.axes["Horizontal"] = float.Parse(words.ElementAtOrDefault(2) ?? "0");
				Input.axes["Vertical"] = float.Parse(words.ElementAtOrDefault(3) ?? "0");
				Run(float.Parse(words[1]));
				Input.axes.Clear();
			}
			else if (command == "Escape")
			{
				Input.keysDown.Add(KeyCode.Escape);
				Engine.Frame(1f / 60f);
			}
			else if (menu != null && buttons.Contains(command))
			{
				typeof(Main_Menu_Scripts).GetMethod(command).Invoke(menu, null);
				Engine.Frame(1f / 60f);
			}
			else
			{
				Console.WriteLine("no such button: " + command);
			}
			// After each command this prints the scene name, and in a level also the player
			// position, the spike count, the score text with its font size, and the time scale.
			string screen = SceneManager.GetActiveScene().name;
			Score score = GameObject.FindObjectOfType<Score>();
			if (score != null)
			{
				Vector3 p = GameObject.FindObjectOfType<Player_Movement>().transform.position;
				screen += $" player ({p.x:0.00}, {p.y:0.00}) spikes {Spikes().Count} score {score.scoreText.text} ({score.scoreText.fontSize}) timeScale {Time.timeScale}";
			}
			Console.WriteLine(screen);
		}
	}
}
