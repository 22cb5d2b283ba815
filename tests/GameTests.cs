/*
 * Plays the game's scripts through the engine's static state. Fresh reloads the scene builders and
 * makes a new GameManager from the End scene. Go asks it for a level and runs two seconds, Enter
 * puts the player on a trigger for one fixed step and takes it back, and Hold keeps keys down
 * while steps run. Each test then checks the shown texts, the scene, the story point or positions
 * after a counted number of 0.02-second steps, so a check timed to one step breaks if a delay in
 * the scripts shifts by one step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static ECurrentStoryPoint;
using static EStoryTrigger;

// The engine's state is static: the tests run one at a time in this class, each from a fresh GameManager.
public class GameTests
{
	// A fresh GameManager, from the end scene's Loader, which starts nothing else.
	static GameManager Fresh()
	{
		// Each call replaces every scene builder and makes a new GameManager prefab.
		Scenes.Register();
		// The GameManager kept from an earlier test is destroyed and instance cleared, so the
		// instance read after loading End is new from that load.
		if (GameManager.instance != null)
			Object.Destroy(GameManager.instance.gameObject);
		GameManager.instance = null;
		Engine.Load("End");
		return GameManager.instance;
	}

	// Asks for the level as a door does, and runs until it has loaded and the player's first thought shows.
	static void Go(string level)
	{
		Assert.True(GameManager.instance.TryChangeLevel(level));
		// Two seconds is 100 fixed steps.
		Engine.Run(2);
	}

	/// <summary>
	/// The first one found, in the order the scene made its objects.
	/// </summary>
	static T Find<T>() => Object.FindObjectsOfType<T>()[0];
	static GameObject Player => GameObject.FindGameObjectWithTag("Player");
	static Text Bubble => Find<PlayerMovement>().playerThinkingText;

	// The player steps onto a trigger, then off it.
	static void Enter(Component trigger)
	{
		// Standing on the trigger (distance 0, under 1) fires OnTriggerEnter in the first step;
		// stepping back ends the touch in the second, so a later Enter on the same trigger fires
		// again.
		var start = Player.transform.position;
		Player.transform.position = trigger.transform.position;
		Engine.Step();
		Player.transform.position = start;
		Engine.Step();
	}

	static void Hold(float seconds, params KeyCode[] keys)
	{
		Array.ForEach(keys, Input.Press);
		Engine.Run(seconds);
		Array.ForEach(keys, Input.Release);
	}

	/// <summary>
	/// Space held for two fixed steps, 0.04 seconds, as the example host does.
	/// </summary>
	static void Space() => Hold(2 * Time.deltaTime, KeyCode.Space);

	[Fact]
	public void IntroShowsItsTextsThenOpensTheOffice()
	{
		Fresh();
		Engine.Load("Intro");
		var intro = Find<StartUIController>().introText;
		Assert.StartsWith("Alternative reality, 2008 year.", intro.text);
		// 6.98 s is 349 steps and the first text still shows; the 350th step, 7 s in, switches it.
		Engine.Run(6.98f);
		Assert.StartsWith("Alternative reality", intro.text);
		Engine.Run(0.02f);
		Assert.StartsWith("Detective D. Karret", intro.text);
		Engine.Run(3);
		Assert.StartsWith("Tutorial", intro.text);
		Engine.Run(4);
		// After 14 s the story point has moved on but the scene is still Intro; it changes within
		// the next second.
		Assert.Equal(Office1_FirstThink, GameManager.instance.currentStoryPoint);
		Assert.Equal("Intro", Engine.scene);
		Engine.Run(1);
		Assert.Equal("Office", Engine.scene);
	}

	[Fact]
	public void OneGameManagerKeepsTheStoryAcrossScenes()
	{
		var story = Fresh();
		story.SetDone(Office1_ReadMail);
		Engine.Load("Office");
		// Loading Office leaves exactly one GameManager, the one made before, with its story
		// marks.
		Assert.Same(story, Assert.Single(Object.FindObjectsOfType<GameManager>()));
		Assert.True(GameManager.instance.IsDone(Office1_ReadMail));
	}

	[Fact]
	public void DoorChangesLevelOneSecondLaterWhenTheStoryAllows()
	{
		var story = Fresh();
		Go("Office");
		Enter(Find<LevelChangeDetector>());
		// The story does not allow leaving yet, so a second later the scene is still Office.
		Engine.Run(1);
		Assert.Equal("Office", Engine.scene);
		story.SetDone(Office1_ReadMail);
		Enter(Find<LevelChangeDetector>());
		// Counting from the step the player entered the door: one more step in Enter plus 48 here
		// is 0.98 s, still Office; the next step, 1 s after, loads the street.
		Engine.Run(0.96f);
		Assert.Equal("Office", Engine.scene);
		Engine.Run(0.02f);
		Assert.Equal("Level2_Street", Engine.scene);
		Assert.Equal(Street1_FirstThink, story.currentStoryPoint);
	}

	[Fact]
	public void SpaceAdvancesTheDialogOnceEveryTwoAndAHalfSeconds()
	{
		Fresh();
		Assert.True(GameManager.instance.TryChangeLevel("Office"));
		// 84 steps leave the bubble empty; the 85th, 1.7 s after the request, shows the first
		// thought.
		Engine.Run(1.68f);
		Assert.Null(Bubble.text);
		Engine.Run(0.02f);
		Assert.Equal("I should check the mailbox", Bubble.text);
		// Before the table is used, Space does not move past this thought.
		Space();
		Assert.Equal("I should check the mailbox", Bubble.text);
		Enter(Find<WorkingTableDetector>());
		Space();
		Assert.StartsWith("From: Unknown sender", Bubble.text);
		Engine.Run(2.5f);
		Input.Press(KeyCode.Space);
		Engine.Frame(); // pressed in a rendered frame with no physics step in it
		Input.Release(KeyCode.Space);
		// The key was released before this step, yet the press from that frame alone advances the
		// dialog.
		Engine.Step();
		Assert.StartsWith("I want you to investigate", Bubble.text);
		Engine.Run(2.5f);
		Space();
		Assert.StartsWith("[thinking]: The System failed?", Bubble.text);
		// This line is a stop, so a press after it changes nothing.
		Engine.Run(2.5f);
		Space();
		Assert.StartsWith("[thinking]: The System failed?", Bubble.text);
	}

	[Fact]
	public void KeysMoveAndTurnThePlayerInItsFrame()
	{
		Fresh();
		Engine.Load("Office");
		var animator = Player.GetComponent<Animator>();
		Hold(1, KeyCode.W);
		// One second of W is 50 steps and moves the player 3 along x, 0.06 per step, with z
		// unchanged.
		Assert.Equal(3, Player.transform.position.x, 3);
		Assert.Equal(0, Player.transform.position.z);
		// Rotating +z and reading its x: a value between 0.5 and 0.99 means the player has turned
		// toward +x but not all the way within the second.
		float facing = (Player.transform.rotation * new Vector3(0, 0, 1)).x;
		Assert.InRange(facing, 0.5f, 0.99f);
		Assert.True(animator.GetBool("IsWalking"));
		// A step with no keys held turns IsWalking back to false.
		Engine.Step();
		Assert.False(animator.GetBool("IsWalking"));
		Hold(1, KeyCode.D);
		// D moves the player along -z at the same rate, 3 units in a second.
		Assert.Equal(-3, Player.transform.position.z, 3);
	}

	[Fact]
	public void WorkingTableReadsThenSendsTheMail()
	{
		var story = Fresh();
		Go("Office");
		Enter(Find<WorkingTableDetector>());
		Assert.StartsWith("From: Unknown sender", Bubble.text);
		Assert.True(story.IsDone(Office1_ReadMail));
		Assert.False(story.IsDone(Office2_SendMail));
		// With Bar_Done marked, the second visit to the table sends the mail instead of reading
		// it.
		story.SetDone(Bar_Done);
		Go("Office");
		Enter(Find<WorkingTableDetector>());
		Assert.StartsWith("[typing]", Bubble.text);
		Assert.True(story.IsDone(Office2_SendMail));
	}

	[Fact]
	public void BarTalksShowTheirLinesAndAreMarkedDone()
	{
		var story = Fresh();
		story.SetDone(Office1_Done);
		Go("Level3_Bar");
		Enter(Find<BarmanDetector>());
		Assert.StartsWith("[thinking]: That racoon again.", Bubble.text);
		// Setting the story point directly skips the dialog that would lead from one talk to the
		// next.
		story.currentStoryPoint = Bar1_SpeakWithRocket4;
		Enter(Find<DoctorDetector>());
		Assert.StartsWith("Good evening!", Bubble.text);
		story.currentStoryPoint = Bar1_SpeakWithDoctorDetective2;
		Enter(Find<PolicemanDetector>());
		Assert.StartsWith("How're you?", Bubble.text);
		story.currentStoryPoint = Bar1_SpeakWithPoliceDetective2;
		Enter(Find<FirefighterDetector>());
		Assert.StartsWith("Are you a firefighter?", Bubble.text);
		Assert.All(new[] { Bar_Talk_Barman, Bar_Talk_Doctor, Bar_Talk_Policeman, Bar_Talk_Firefighter },
			talk => Assert.True(story.IsDone(talk)));
	}

	[Fact]
	public void OthersInTheBarWaitForTheBarman()
	{
		var story = Fresh();
		story.SetDone(Office1_Done);
		Go("Level3_Bar");
		foreach (var talker in new Component[] { Find<DoctorDetector>(), Find<PolicemanDetector>(), Find<FirefighterDetector>() })
		{
			Enter(talker);
			// Each other talker gives the same thought and leaves the story point and their talks
			// untouched.
			Assert.Equal("I should better talk to barman first", Bubble.text);
		}
		Assert.Equal(Bar1_FirstThink, story.currentStoryPoint);
		Assert.All(new[] { Bar_Talk_Doctor, Bar_Talk_Policeman, Bar_Talk_Firefighter }, talk => Assert.False(story.IsDone(talk)));
	}

	[Fact]
	public void ProfessorsDialogEndsTheGame()
	{
		var story = Fresh();
		story.SetDone(Office2_Done);
		Go("Level_lab");
		Enter(Find<ProfessorDetector>());
		Assert.StartsWith("What is this place?", Bubble.text);
		// Eleven rounds of a 2.5 s wait and a Space press lead through the professor's lines to
		// the last text.
		for (int i = 0; i < 11; i++)
		{
			Engine.Run(2.5f);
			Space();
		}
		Assert.EndsWith("===== [GAME OVER, YOU WON] =====", Bubble.text);
	}

	[Fact]
	public void StreetPlacesThePlayerByTheDoorItCameFrom()
	{
		var story = Fresh();
		Engine.Load("Level2_Street");
		var cameraOffset = new Vector3(-8, 10, 0);
		// With no story marks the player stands at (2, 0, 0), with the camera already at its
		// offset before any step runs.
		Assert.Equal(new Vector3(2, 0, 0), Player.transform.position);
		Assert.Equal(Player.transform.position + cameraOffset, Camera.main.transform.position);
		Assert.Null(GameObject.FindGameObjectWithTag("Street_CarToLab"));
		story.SetDone(Bar_Done);
		Engine.Load("Level2_Street");
		// With Bar_Done marked the player starts at (4, 0, -8), two units from the bar door at (2,
		// 0, -8), out of its one-unit reach.
		Assert.Equal(new Vector3(4, 0, -8), Player.transform.position);
		Assert.Equal(Player.transform.position + cameraOffset, Camera.main.transform.position);
		Assert.Null(GameObject.FindGameObjectWithTag("Street_CarToLab"));
		story.SetDone(Office2_Done);
		Engine.Load("Level2_Street");
		Assert.Equal(new Vector3(2, 0, 0), Player.transform.position);
		// The door to the lab is found by its tag only once Office2_Done is marked.
		Assert.NotNull(GameObject.FindGameObjectWithTag("Street_CarToLab"));
	}

	[Fact]
	public void CameraClosesInOnThePlayerAtItsOffset()
	{
		Fresh();
		Engine.Load("Office");
		Engine.Step();
		var camera = Camera.main.transform;
		var offset = camera.position - Player.transform.position;
		Player.transform.position = new Vector3(0, 0, -3);
		Engine.Step();
		// The camera covers a tenth of the gap each step: going from z 0 toward -3, it reaches
		// -0.3.
		Assert.Equal(-0.3f, camera.position.z, 3);
		Engine.Run(5);
		// After 250 more steps the remaining gap is below the three-decimal precision.
		Assert.Equal((Player.transform.position + offset).z, camera.position.z, 3);
	}

	[Fact]
	public void FieldOfViewScalesWhenTheAspectIsNotSixteenByNine()
	{
		Fresh();
		Engine.Load("Office");
		Engine.Step();
		// With the 4:3 aspect the Office camera is given, the field of view comes out at 80
		// degrees.
		Assert.Equal(80, Camera.main.fieldOfView, 3);
		// The reload makes a new camera, whose aspect is then set to 16:9, and its field of view
		// stays at 60.
		Engine.Load("Office");
		Camera.main.aspect = 16f / 9;
		Engine.Step();
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void BubbleStaysUprightWhileThePlayerTurns()
	{
		Fresh();
		Engine.Load("Office");
		Engine.Step();
		var bubble = Bubble.transform;
		var rotation = bubble.rotation;
		var offset = bubble.position - Player.transform.position;
		Hold(0.5f, KeyCode.D);
		Assert.NotEqual(rotation, Player.transform.rotation);
		Assert.Equal(rotation, bubble.rotation);
		Assert.Equal(Player.transform.position + offset, bubble.position);
	}

	[Fact]
	public void EndSceneShowsTheEnd()
	{
		Fresh();
		Assert.Equal("The end...", Find<EndUIController>().endText.text);
	}

	[Fact]
	public void TryChangeLevelRefusesWhatTheStoryDoesNotAllow()
	{
		var story = Fresh();
		Assert.False(story.TryChangeLevel("Level3_Bar"));
		Assert.False(story.TryChangeLevel("Level2_Street"));
		Assert.False(story.TryChangeLevel("Level_lab"));
		story.SetDone(Office1_Done);
		// Once Office1_Done is marked, the Office is no longer granted.
		Assert.False(story.TryChangeLevel("Office"));
		story.SetDone(Street1_Done);
		story.SetDone(Bar_Talk_Barman);
		story.SetDone(Bar_Talk_Doctor);
		story.SetDone(Bar_Talk_Policeman);
		// Three of the four bar talks are not enough to leave for the street.
		Assert.False(story.TryChangeLevel("Level2_Street"));
		story.SetDone(Bar_Talk_Firefighter);
		story.SetDone(Bar_Done);
		Assert.False(story.TryChangeLevel("Level2_Street"));
		Assert.False(story.TryChangeLevel("Level3_Bar"));
		Assert.False(story.TryChangeLevel("Level_lab"));
		// With Bar_Done the Office is granted once; asking again right after is refused.
		Assert.True(story.TryChangeLevel("Office"));
		Assert.False(story.TryChangeLevel("Office"));
	}

	[Fact]
	public void DialogWaitsAtItsStopPoints()
	{
		var story = Fresh();
		var keyboardStops = new List<ECurrentStoryPoint>();
		var triggerStops = new List<ECurrentStoryPoint>();
		// Every story point is tried with each way of advancing, reset to it in between; a point
		// left unchanged counts as a stop for that way.
		foreach (var point in Enum.GetValues<ECurrentStoryPoint>())
		{
			story.currentStoryPoint = point;
			story.nextThinkingByKeyboard();
			if (story.currentStoryPoint == point)
				keyboardStops.Add(point);
			story.currentStoryPoint = point;
			story.nextThinkingAutomatic();
			if (story.currentStoryPoint == point)
				triggerStops.Add(point);
		}
		Assert.Equal(new[] { Office1_FirstThink, Office1_SecondThink, Street1_FirstThink,
			Bar1_FirstThink, Bar1_SpeakWithRocket4, Bar1_SpeakWithDoctorDetective2,
			Bar1_SpeakWithPoliceDetective2, Bar1_SecondThink, Street2_FirstThink,
			Office2_FirstThink, Office2_SecondThink, Street3_AutoDialog,
			Lab1_FirstThink, Lab1_LastText }, keyboardStops);
		// Every point that stops the automatic advance also stops the keyboard one.
		Assert.Equal(new[] { Office1_SecondThink, Street1_FirstThink, Bar1_SecondThink,
			Street2_FirstThink, Office2_SecondThink, Street3_AutoDialog,
			Lab1_LastText }, triggerStops);
	}
}
