// The host example: does the engine's part for the game's scripts, building each scene from them, and plays it from typed keys.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The last text printed for each Text component, so that Show prints a text only when it changes;
// it is cleared on a scene change, since the old scene's components are gone.
var shownTexts = new Dictionary<Text, string>();
string shownScene = null;

// Prints the screen: a scene that loaded, with where its triggers stand, and each text that changed.
void Show()
{
	// Engine.scene changes only when a scene loads, so this prints the header once per load,
	// listing each trigger collider by its object name and position.
	if (shownScene != Engine.scene)
	{
		shownScene = Engine.scene;
		shownTexts.Clear();
		var triggers = Object.FindObjectsOfType<Collider>().Where(c => c.isTrigger).Select(c => $"{c.gameObject.name} at {c.transform.position}");
		Console.WriteLine($"== {shownScene}: {string.Join(", ", triggers)}");
	}
	foreach (var text in Object.FindObjectsOfType<Text>())
	{
		// GetValueOrDefault gives null for a Text not seen yet, so a text that is still null is
		// not printed until something sets it.
		if (shownTexts.GetValueOrDefault(text) != text.text)
		{
			shownTexts[text] = text.text;
			Console.WriteLine($"{text.gameObject.name}: {text.text}");
		}
	}
}

Scenes.Register();
// The first argument names the starting scene, which must be one that Register added, or the
// builders lookup throws.
Engine.Load(args.Length > 0 ? args[0] : "Intro");
Show();
while (Console.ReadLine() is string line)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	// A missing or unreadable number leaves seconds at 0, and Engine.Run then runs no step; "wd
	// 0.5" gives 0.5 / 0.02 = 25 steps with both keys held.
	float.TryParse(words.ElementAtOrDefault(1), CultureInfo.InvariantCulture, out float seconds);
	if (words[0] == "space")
	{
		Input.Press(KeyCode.Space);
		Engine.Run(2 * Time.deltaTime, Show); // the frame catches the press, the next fixed step acts on it
		Input.Release(KeyCode.Space);
	}
	else if (words[0] == "wait")
	{
		Engine.Run(seconds, Show);
	}
	else if (words[0].All("wasd".Contains))
	{
		// Each letter parses to its KeyCode ignoring case, so "wd" holds W and D together, which
		// the two input axes read as a diagonal.
		var keys = words[0].Select(key => Enum.Parse<KeyCode>(key.ToString(), true)).ToList();
		keys.ForEach(Input.Press);
		Engine.Run(seconds, Show);
		// Keys are released only after the run, so they stay held for every step in it.
		keys.ForEach(Input.Release);
	}
	else
	{
		Console.WriteLine("commands: any of w, a, s, d with seconds (\"wd 0.5\"), space, wait N");
		// An unknown command skips the status line below.
		continue;
	}
	// Intro and End build no Player, so only the scene name is printed there.
	var player = GameObject.FindGameObjectWithTag("Player");
	if (player == null)
		Console.WriteLine($"[{Engine.scene}]");
	else
		Console.WriteLine(FormattableString.Invariant($"[{Engine.scene}] player {player.transform.position}, camera {Camera.main.transform.position}, field of view {Camera.main.fieldOfView:0.0}, walking {player.GetComponent<Animator>().GetBool("IsWalking")}"));
}

// The scenes as the scripts join them; each starts with a Loader holding the GameManager prefab.
public static class Scenes
{
	public static void Register()
	{
		// Made while Engine is not building a scene, so this object never joins a scene's objects;
		// each scene's Loader gets a reference to it.
		var gameManagerPrefab = new GameObject("GameManager");
		gameManagerPrefab.AddComponent<GameManager>();
		// The Loader is made before the rest of the scene, so it is first in Engine's object list
		// and gets Awake before every other behaviour of the scene.
		void Scene(string name, Action build) => Engine.builders[name] = () =>
		{
			new GameObject("Loader").AddComponent<Loader>().gameManager = gameManagerPrefab;
			build();
		};

		Scene("Intro", () =>
		{
			var introText = new GameObject("IntroText");
			introText.AddComponent<StartUIController>().introText = introText.AddComponent<Text>();
		});
		Scene("End", () =>
		{
			var endText = new GameObject("EndText");
			endText.AddComponent<EndUIController>().endText = endText.AddComponent<Text>();
		});
		Scene("Office", () =>
		{
			var bubble = Level();
			// Each detector writes into the player's bubble text that Level returns.
			Trigger<WorkingTableDetector>("WorkingTable", 4, 0).guiTextDialogTable = bubble;
			Door("Level2_Street", 4, -6);
		});
		Scene("Level2_Street", () =>
		{
			Level();
			new GameObject("Street").AddComponent<StreetController>();
			// The tags set here let these doors be found with FindGameObjectWithTag.
			Door("Office", 0, 0, "Street_OfficeDoor");
			Door("Level3_Bar", 2, -8, "Street_BarDoor");
			Door("Level_lab", 6, 0, "Street_CarToLab");
		});
		Scene("Level3_Bar", () =>
		{
			var bubble = Level();
			Trigger<BarmanDetector>("Barman", 4, 0).guiTextDialogTable = bubble;
			Trigger<DoctorDetector>("Doctor", 4, -3).guiTextDialogTable = bubble;
			Trigger<PolicemanDetector>("Policeman", 4, -6).guiTextDialogTable = bubble;
			Trigger<FirefighterDetector>("Firefighter", 4, -9).guiTextDialogTable = bubble;
			Door("Level2_Street", -4, -9);
		});
		Scene("Level_lab", () => Trigger<ProfessorDetector>("Professor", 4, 0).guiTextDialogTable = Level());
	}

	// The player, with its thinking bubble, and the main camera behind it; returns the bubble's text.
	static Text Level()
	{
		// The tag is how FindGameObjectWithTag, and so the host and the tests, find the player.
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animator>();
		player.AddComponent<Collider>();
		var bubble = new GameObject("Bubble");
		// Positions are world positions: the bubble is placed at (1, 2, 0) before parenting, while
		// the player is at the origin, so it keeps that offset and then moves with the player.
		bubble.transform.position = new Vector3(1, 2, 0);
		bubble.transform.parent = player.transform;
		bubble.AddComponent<LockRotation>();
		var movement = player.AddComponent<PlayerMovement>();
		movement.forwardDirection = new Vector3(1, 0, 0);
		movement.playerThinkingText = bubble.AddComponent<Text>();

		var camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(-8, 10, 0);
		// 4:3 rather than the default 16:9; the tests expect a field of view of 80 degrees at this
		// aspect.
		camera.AddComponent<Camera>().aspect = 4f / 3;
		camera.AddComponent<CameraFollow>().target = player.transform;
		camera.AddComponent<CameraAutoFieldOfView>();
		return movement.playerThinkingText;
	}

	/// <summary>
	/// Engine.Step fires OnTriggerEnter on T when another collider comes within one unit of this
	/// position; y is 0, the height the player starts at.
	/// </summary>
	static T Trigger<T>(string name, float x, float z, string tag = "Untagged") where T : Component, new()
	{
		var trigger = new GameObject(name) { tag = tag };
		trigger.transform.position = new Vector3(x, 0, z);
		trigger.AddComponent<Collider>().isTrigger = true;
		return trigger.AddComponent<T>();
	}

	static void Door(string destinationLevel, float x, float z, string tag = "Untagged")
	{
		// The object is named "Door to" plus the destination, and its detector gets that scene
		// name.
		Trigger<LevelChangeDetector>("Door to " + destinationLevel, x, z, tag).destinationLevel = destinationLevel;
	}
}
