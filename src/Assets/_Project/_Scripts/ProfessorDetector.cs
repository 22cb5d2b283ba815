/*
 * On player contact, advances the story one automatic step and shows that text in white, without
 * setting any trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfessorDetector : MonoBehaviour
{
	public Text guiTextDialogTable;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		guiTextDialogTable.text = GameManager.instance.nextThinkingAutomatic();
		guiTextDialogTable.color = Color.white;
	}
}
