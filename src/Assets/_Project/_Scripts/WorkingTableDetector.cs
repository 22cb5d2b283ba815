/*
 * On player contact, advances the story one automatic step, shows the text in white and marks the
 * mail step of the current office visit.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkingTableDetector : MonoBehaviour
{
    public Text guiTextDialogTable;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;
        
        guiTextDialogTable.text = GameManager.instance.nextThinkingAutomatic();
        guiTextDialogTable.color = Color.white;

		// Bar_Done tells the two visits apart: after the bar this records the mail as sent, and
		// before it the first mail as read, and TryChangeLevel needs each flag to open the street.
		if (GameManager.instance.IsDone(EStoryTrigger.Bar_Done))
		{
			GameManager.instance.SetDone(EStoryTrigger.Office2_SendMail);
		}
		else
		{
			GameManager.instance.SetDone(EStoryTrigger.Office1_ReadMail);
		}
    }
}
