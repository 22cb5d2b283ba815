/*
 * Plays the intro as a timed chain of Invoke calls, showing 7 seconds of premise, 3 of date and 4
 * of controls, and then asks the game manager for the office.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartUIController : MonoBehaviour
{
	public Text introText;

	void Awake()
	{
		introText.text = "Alternative reality, 2008 year.\nCountry uses an AI for managing transport,\njustice, science, medicine and police.\nThe project is called - \"The System\"";

		// Each step schedules the next by method name, and GameManager.instance must exist when
		// StartGame runs.
		Invoke("UpdateText", 7);
	}

	void UpdateText()
	{
		introText.text = "Detective D. Karret \n10 oct 2008";

		Invoke("UpdateText1", 3);

	}

	void UpdateText1()
	{
		introText.text = "Tutorial\nMove with W, A, S, D\nContinue dialog with Space";

		Invoke("StartGame", 4);

	}

	void StartGame()
	{
		GameManager.instance.TryChangeLevel("Office");
	}
}
