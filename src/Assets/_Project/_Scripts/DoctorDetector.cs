/*
 * On player contact, advances the story and marks the doctor talk done once the barman has spoken;
 * otherwise it shows a hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoctorDetector : MonoBehaviour
{
	public Text guiTextDialogTable;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		// Relies on enum order: the barman's automatic step moves Bar1_FirstThink on to
		// Bar1_FirstThink2.
		if (GameManager.instance.currentStoryPoint > ECurrentStoryPoint.Bar1_FirstThink)
		{
			guiTextDialogTable.text = GameManager.instance.nextThinkingAutomatic();
			GameManager.instance.SetDone( EStoryTrigger.Bar_Talk_Doctor);

		}
		else
		{
			guiTextDialogTable.text = "I should better talk to barman first";
		}
		guiTextDialogTable.color = Color.white;
	}
}
