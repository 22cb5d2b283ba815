/*
 * On player contact, advances the story one automatic step, shows that text in white and marks the
 * barman talk done.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarmanDetector : MonoBehaviour
{
    public Text guiTextDialogTable;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;

        guiTextDialogTable.text = GameManager.instance.nextThinkingAutomatic();
        guiTextDialogTable.color = Color.white;
		GameManager.instance.SetDone( EStoryTrigger.Bar_Talk_Barman);
    }
}
