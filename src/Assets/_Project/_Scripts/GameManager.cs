/*
 * Holds story state that outlives scene loads: one persistent instance tracks the current story
 * point and a yes/no flag for each story trigger. Detectors and the player call
 * nextThinkingAutomatic or nextThinkingByKeyboard. Unless the current point is a stop point, these
 * step it forward by one in enum order, and they then return its text from currentThinking.
 * TryChangeLevel checks the flags for the requested scene, sets the new point and flags, and loads
 * the scene one second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// These are the values stored in storyState; IsDone compares against YES, so any other string
/// counts as not done.
/// </summary>
internal static class Constants
{
	public const string YES = "yes";
	public const string NO = "no";
}

/// <summary>
/// Order matters: the next-thinking methods step with ++ and the detectors compare with &gt;, so
/// inserting a value shifts both the sequence and those checks.
/// </summary>
public enum ECurrentStoryPoint
{
	Start1,
	Office1_FirstThink,
	Office1_MailRead1,
	Office1_MailRead2,
	Office1_SecondThink,
	Street1_FirstThink,
	Bar1_FirstThink,
	Bar1_FirstThink2,
	Bar1_SpeakWithRocket1,
	Bar1_SpeakWithRocket2,
	Bar1_SpeakWithRocket3,
	Bar1_SpeakWithRocket4,
	Bar1_SpeakWithDoctorDetective1,
	Bar1_SpeakWithDoctor1,
	Bar1_SpeakWithDoctorDetective2,
	Bar1_SpeakWithPoliceDetective1,
	Bar1_SpeakWithPolice1,
	Bar1_SpeakWithPoliceDetective2,
	Bar1_SpeakWithFirefighterDetective1,
	Bar1_SpeakWithFirefighter1,
	Bar1_SpeakWithFirefighterDetective2,
	Bar1_SecondThink,
	Street2_FirstThink,
	Office2_FirstThink,
	Office2_MailSend,
	Office2_SecondThink,
	Street3_AutoDialog,
	Corridor1_FirstThink,
	Lab1_FirstThink,
	Lab1_DialogDetective1,
	Lab1_DialogProf1,
	Lab1_DialogDetective2,
	Lab1_DialogProf2,
	Lab1_DialogDetective3,
	Lab1_DialogProf3,
	Lab1_DialogDetective4,
	Lab1_DialogProf4,
	Lab1_DialogDetective5,
	Lab1_DialogProf5,
	Lab1_LastText,
	The_End,
};

/// <summary>
/// Each value indexes storyState; Count sizes that list in Awake and must stay last, and with 14
/// triggers before it, Count is 14.
/// </summary>
public enum EStoryTrigger
{
	Office1_ReadMail = 0,
	Office1_Done,
	Street1_Done,
	Bar_Talk_Barman,
	Bar_Talk_Policeman,
	Bar_Talk_Firefighter,
	Bar_Talk_Doctor,
	Bar_Done,
	Street2_Done,
	Office2_SendMail,
	Office2_Done,
	Street3_Done,
	Corridor_Done,
	Lab_Done,
	Count
}

public class GameManager: MonoBehaviour
{
	public static GameManager instance = null; //Static instance of GameManager which allows it to be accessed by any other script.

	/// <summary>
	/// Stepped one at a time by the next-thinking methods and set directly by TryChangeLevel when a
	/// level change is accepted.
	/// </summary>
	public ECurrentStoryPoint currentStoryPoint;

	public bool isMachineEnding;
	public List<string> storyState; //Store a list of items like talked with policia tr.

	/// <summary>
	/// Set when a load is scheduled and cleared in ChangeLevelInternal, so triggers touched during
	/// the one-second delay are refused.
	/// </summary>
	bool isChangingLevel;	// Whether a level change is already pending
	/// <summary>
	/// Carries the level name from TryChangeLevel to ChangeLevelInternal, because a method run by
	/// name through Invoke takes no arguments.
	/// </summary>
	string currentLevelName; // Store a name of current level

	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if instance already exists
		if (instance == null)

			//if not, set instance to this
			instance = this;

		//If instance already exists and it's not this:
		else if (instance != this)

			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
			Destroy(gameObject);

		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);

		// Fills one NO per trigger, so IsDone and SetDone can index any value below Count.
		storyState = new List<string>((int)EStoryTrigger.Count);
		for (int i = 0; i < (int)EStoryTrigger.Count; i++)
		{
			storyState.Add(Constants.NO);
		}

		isChangingLevel = false;
	}

	public bool TryChangeLevel(string newLevelName)
	{
		// A load is already waiting, so returning false stops a second trigger from changing the
		// story point again.
		if (isChangingLevel)
			return false;

		bool result = false;

		//here we should check whether or not we need to change the level
		if (newLevelName == "Level2_Street")
		{
			// choose which conditions will trigger this part of a story
			if (IsDone(EStoryTrigger.Bar_Done))
			{
				// Bar_Done is tested first because the earlier flags stay set; once it is set, the
				// street opens only after Office2_SendMail, and the earlier branches are never
				// tried.
				if (IsDone(EStoryTrigger.Office2_SendMail))
				{
					result = true;
					currentStoryPoint = ECurrentStoryPoint.Street3_AutoDialog;
					SetDone(EStoryTrigger.Office2_Done);
				}
			}
			else if (IsDone(EStoryTrigger.Street1_Done))
			{
				// Leaving the bar needs all four talks; for example, with the firefighter still
				// unspoken, result stays false and no state changes.
				if (IsDone(EStoryTrigger.Bar_Talk_Barman) &&
					IsDone(EStoryTrigger.Bar_Talk_Doctor) &&
					IsDone(EStoryTrigger.Bar_Talk_Policeman) &&
					IsDone(EStoryTrigger.Bar_Talk_Firefighter))
				{
					result = true;
					currentStoryPoint = ECurrentStoryPoint.Street2_FirstThink;
					SetDone(EStoryTrigger.Bar_Done);
				}
			}
			else if (IsDone(EStoryTrigger.Office1_ReadMail))
			{
				// This is the first exit from the office: the mail has been read and the bar stage
				// has not started.
				result = true;

				currentStoryPoint = ECurrentStoryPoint.Street1_FirstThink;
				SetDone(EStoryTrigger.Office1_Done);
			}
		}
		else if (newLevelName == "Office")
		{
			// This is the second office visit, on the way back from the bar; the Office2_Done
			// check blocks a later entry.
			if (IsDone(EStoryTrigger.Bar_Done)
				&& !IsDone(EStoryTrigger.Office2_Done))
			{
				result = true;

				currentStoryPoint = ECurrentStoryPoint.Office2_FirstThink;
				SetDone(EStoryTrigger.Street2_Done);
			}
			else if (!IsDone(EStoryTrigger.Office1_Done))
			{
				// This is the first visit, asked for by the intro; once leaving for the street
				// sets Office1_Done, this branch no longer opens.
				result = true;

				currentStoryPoint = ECurrentStoryPoint.Office1_FirstThink;
			}
		}
		else if (newLevelName == "Level3_Bar")
		{
			// The bar opens between the first office visit and finishing the bar, and entering it
			// records the first street as done.
			if (IsDone(EStoryTrigger.Office1_Done) && !IsDone(EStoryTrigger.Bar_Done))
			{
				result = true;
				currentStoryPoint = ECurrentStoryPoint.Bar1_FirstThink;
				SetDone(EStoryTrigger.Street1_Done);
			}

		}
		else if (newLevelName == "Level_lab")
		{
			// The lab opens only after the second office stage, and reaching it marks the third
			// street done.
			if (IsDone(EStoryTrigger.Office2_Done))
			{
				result = true;
				currentStoryPoint = ECurrentStoryPoint.Lab1_FirstThink;
				SetDone(EStoryTrigger.Street3_Done);
			}
		}


		// An unknown level name or unmet conditions leave result false with no state changed.
		if (result)
		{
			// The load runs through Invoke one second later, so the string given to Invoke must
			// match ChangeLevelInternal's name.
			isChangingLevel = true;
			currentLevelName = newLevelName;
			//call a function that will actually change the level
			Invoke("ChangeLevelInternal", 1);
		}

		return result;
	}

	void ChangeLevelInternal()
	{
		// DontDestroyOnLoad in Awake keeps this object through the load, so the flag reset
		// afterwards applies to the same instance.
		SceneManager.LoadScene(currentLevelName);
		isChangingLevel = false;
	}

	public bool IsDone(EStoryTrigger storyTrigger)
	{
		// The index is the trigger's enum value; passing Count points past the end of the list and
		// throws.
		return storyState[(int)storyTrigger] == Constants.YES;
	}

	public void SetDone(EStoryTrigger storyTrigger)
	{
		// In this code, flags only ever go from NO to YES; only Awake writes NO.
		storyState[(int)storyTrigger] = Constants.YES;
	}

	// skip first text block
	// switches the next level
	void SIMULATE_OFFICE1_ALLDONE()
	{
		// Marks only the mail as read and leaves the story point unchanged.
		SetDone(EStoryTrigger.Office1_ReadMail);
	}

	// skip to street1
	void SIMULATE_STREET1_START()
	{
		// Each SIMULATE method first calls the one before it, so a later one sets every trigger of
		// the earlier stages and then sets its own point.
		SIMULATE_OFFICE1_ALLDONE();
		SetDone(EStoryTrigger.Office1_Done);

		currentStoryPoint = ECurrentStoryPoint.Street1_FirstThink;
	}

	// skip to bar1
	void SIMULATE_BAR_START()
	{
		SIMULATE_STREET1_START();
		SetDone(EStoryTrigger.Street1_Done);

		currentStoryPoint = ECurrentStoryPoint.Bar1_FirstThink;
	}

	// skip to street2
	void SIMULATE_STREET2_START()
	{
		SIMULATE_BAR_START();
		// This chain never sets the four Bar_Talk triggers, only Bar_Done.
		SetDone(EStoryTrigger.Bar_Done);

		currentStoryPoint = ECurrentStoryPoint.Street2_FirstThink;
	}

	// skip to office2
	void SIMULATE_OFFICE2_START()
	{
		SIMULATE_STREET2_START();
		SetDone(EStoryTrigger.Street2_Done);

		currentStoryPoint = ECurrentStoryPoint.Office2_FirstThink;
	}

	// skip to street3
	void SIMULATE_STREET3_START()
	{
		SIMULATE_OFFICE2_START();
		// Setting both flags meets the checks TryChangeLevel uses for the lab.
		SetDone(EStoryTrigger.Office2_SendMail);
		SetDone(EStoryTrigger.Office2_Done);

		currentStoryPoint = ECurrentStoryPoint.Street3_AutoDialog;
	}

	public string nextThinkingByKeyboard()
	{
		switch (currentStoryPoint)
		{
			// Space must not advance from these points, because each waits for a detector or a
			// level change. For example, Office1_FirstThink stays until the working table advances
			// it, while Office1_MailRead1 steps to Office1_MailRead2.
			case ECurrentStoryPoint.Office1_FirstThink:
			case ECurrentStoryPoint.Office1_SecondThink:

			case ECurrentStoryPoint.Street1_FirstThink:

			case ECurrentStoryPoint.Bar1_FirstThink:
			case ECurrentStoryPoint.Bar1_SpeakWithRocket4:
			case ECurrentStoryPoint.Bar1_SpeakWithDoctorDetective2:
			case ECurrentStoryPoint.Bar1_SpeakWithPoliceDetective2:
			case ECurrentStoryPoint.Bar1_SecondThink:

			case ECurrentStoryPoint.Street2_FirstThink:

			case ECurrentStoryPoint.Office2_FirstThink:
			case ECurrentStoryPoint.Office2_SecondThink:

			case ECurrentStoryPoint.Street3_AutoDialog:

			case ECurrentStoryPoint.Lab1_FirstThink:
			case ECurrentStoryPoint.Lab1_LastText:
				return currentThinking();//skip keyboard key cases
		};

		// Relies on declaration order; Lab1_LastText is a stop point here, so the point never
		// steps past it.
		++currentStoryPoint;

		return currentThinking();
	}

	public string nextThinkingAutomatic()
	{
		switch (currentStoryPoint)
		{
			// Stop points for detectors are stage ends waiting for a level change, plus
			// Lab1_LastText. Bar1_FirstThink is not among them, so the barman trigger moves it to
			// Bar1_FirstThink2, which the other bar detectors test.
			case ECurrentStoryPoint.Bar1_SecondThink:
			case ECurrentStoryPoint.Street2_FirstThink:
			case ECurrentStoryPoint.Office2_SecondThink:
			case ECurrentStoryPoint.Street3_AutoDialog:

			case ECurrentStoryPoint.Office1_SecondThink:
			case ECurrentStoryPoint.Street1_FirstThink:
			case ECurrentStoryPoint.Lab1_LastText:
				return currentThinking();//these do not advance automatically
		};

		// For example, the office working table moves Office2_FirstThink to Office2_MailSend.
		++currentStoryPoint;

		return currentThinking();
	}

	public string currentThinking()
	{
		switch (currentStoryPoint)
		{
			// In every case, text ending in [space] marks a point that nextThinkingByKeyboard
			// advances from, and text without it marks a keyboard stop point, so keep the two in
			// step when editing.
			case ECurrentStoryPoint.Office1_FirstThink:
				{
					return "I should check the mailbox";
				}
			case ECurrentStoryPoint.Office1_MailRead1:
				{
					return "From: Unknown sender. To: Detective D. Karret. Date: 10 jun 2054\nSubj: Confidential\n[space]";
				}
			case ECurrentStoryPoint.Office1_MailRead2:
				{
					return
						"I want you to investigate a fail of The System.\nIt has prioritized \"preventing a shop robbery\" HIGHER than\n\"saving a politician's life\", and he was murdered.\n[space]";
				}
			case ECurrentStoryPoint.Office1_SecondThink:
				{
					return
						"[thinking]: The System failed? How is that possible?\nI should ask people about similar cases before.\nLet's go outside.";
				}
			case ECurrentStoryPoint.Street1_FirstThink:
				{
					return
						"[thinking]: The System never fails.\n I will go check that bar - on the other side of a road.";
				}
			case ECurrentStoryPoint.Bar1_FirstThink:
				{
					return "";
				}
			case ECurrentStoryPoint.Bar1_FirstThink2:
				{
					return "[thinking]: That racoon again.\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithRocket1:
				{
					return "Rocket: Could you imagine! The System did wrong calculations!\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithRocket2:
				{
					return "Rocket: Sending the emergency squad to PREVENT THE ROBBERY\ninstead of saving the Politician's life!\n[space]";

				}
			case ECurrentStoryPoint.Bar1_SpeakWithRocket3:
				{
					return "Rocket: The System always followed the Majority interests!\nEhhh! It should have sent ME instead!\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithRocket4:
				{
					return "[thinking]: Racoon likes to talk.\nI should better talk to that lady.";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithDoctorDetective1:
				{
					return "Good evening! How it is going?\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithDoctor1:
				{
					return
						"Lady: Hi there! I am a doctor, and yesterday\nThe System sent me to several patients - I saved all of them.\n The System is so SMART!\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithDoctorDetective2:
				{
					return "Glad to hear that!\n I should ask that pal.";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithPoliceDetective1:
				{
					return
						"How're you? \n I see you are a policeman. Have you noticed something strange with System calculations?\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithPolice1:
				{
					return "Policeman: I am good. The System never betrays us!\n[space]";

				}
			case ECurrentStoryPoint.Bar1_SpeakWithPoliceDetective2:
				{
					return "Yes, of course!\nGonna check that last man";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithFirefighterDetective1:
				{
					return "Are you a firefighter? How is it going?\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithFirefighter1:
				{
					return
						"All right! Last week we were at a fire place.\n Thanks to The System route calculation we've saved everybody!\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SpeakWithFirefighterDetective2:
				{
					return "Got it!\n[space]";
				}
			case ECurrentStoryPoint.Bar1_SecondThink:
				{
					return "Nothing to do here.\n\n[ensure the detective has visited all orange circles]";
				}
			case ECurrentStoryPoint.Street2_FirstThink:
				{
					return
						"The bar is allright. So, the System didn't do such things before. This is first time.\n I need to go home to contact the client";
				}
			case ECurrentStoryPoint.Office2_FirstThink:
				{
					return "I need to send an email.";
				}
			case ECurrentStoryPoint.Office2_MailSend:
				{
					return
						"[typing]: \"There were no such cases before. System works as it should.\nI suspect, there is a possibility of manual influence.\"\n[mail sent]\n[space]";
				}
			case ECurrentStoryPoint.Office2_SecondThink:
				{
					return "I need to find out more outside";
				}
			case ECurrentStoryPoint.Street3_AutoDialog:
				{
					return
						"Driver: Get in the car! My boss wants to see you.\n- Is it an offer I can't refuse?\nDriver: Exactly...";
				}
			case ECurrentStoryPoint.Corridor1_FirstThink:
				{
					return "Is it an offer I can't refuse?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_FirstThink:
				{
					return "";
				}
			case ECurrentStoryPoint.Lab1_DialogDetective1:
				{
					return "What is this place?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogProf1:
				{
					return "Doc: Welcome to \"The System\"\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogDetective2:
				{
					return "Are you actually controlling the whole system?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogProf2:
				{
					return
						"Doc: No, just assisting \"hard\" choices once in a while, but let's say, I've got some Power.\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogDetective3:
				{
					return "So, did the system really mistaken?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogProf3:
				{
					return
						"Not really. I've made investigators think so, but that time we just ignored what the computer suggested.\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogDetective4:
				{
					return "Why am I here?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogProf4:
				{
					return "Doc: \"The System\" hired you to understand why the \"correct\" decision was ignored.\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogDetective5:
				{
					return "And you know, don't you?\n[space]";
				}
			case ECurrentStoryPoint.Lab1_DialogProf5:
				{
					return "Doc: Correct. My daughter works in that shop being attacked.\nI saved the only treasure I have...\nI made my choice, now it's your turn.\n[space]";
				}
			case ECurrentStoryPoint.Lab1_LastText:
				{
					return
						"Doc: ... I saved my daughter. I made my choice, now it's your turn.\n\n[thinking]: If I let the police know, he'll end up in jail.\nHe's not mad at all. Should we remove the Human Factor from \"The System\"?\nOn which side am I? The Majority... or the Humanity...\n\n===== [GAME OVER, YOU WON] =====";
				}
		}

		// Points without a case, such as Start1 and The_End, give an empty string.
		return string.Empty;
	}
}
