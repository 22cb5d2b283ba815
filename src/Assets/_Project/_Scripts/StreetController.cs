/*
 * Sets up the shared street scene on each visit. It hides the car to the lab until the second
 * office stage is done. It places the player beside the door matching where the story came from
 * and moves the camera by the same amount.
 */
using UnityEngine;

public class StreetController : MonoBehaviour
{
	void Awake()
	{
		// The car must be found while it is still active, because FindGameObjectWithTag skips
		// inactive objects.
		if (!GameManager.instance.IsDone(EStoryTrigger.Office2_Done))
		{
			var toLab = GameObject.FindGameObjectWithTag("Street_CarToLab");
			toLab.SetActive(false);
		}
		//exit according to game manager state
		if (GameManager.instance.IsDone(EStoryTrigger.Bar_Done) && 
			!GameManager.instance.IsDone(EStoryTrigger.Office2_Done))
		{
			// The bar is finished but the second office visit is not, so the player arrives from
			// the bar.
			SetPlayerPositionFromObjectWithTag("Street_BarDoor");
		}
		else
		{
			// This covers the first visit and the visit after the mail, when the player leaves the
			// office in both cases.
			SetPlayerPositionFromObjectWithTag("Street_OfficeDoor");
		}
	}

	void SetPlayerPositionFromObjectWithTag(string tag)
	{
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		var playerPos = playerObj.transform.position;
		var doorPos = GameObject.FindGameObjectWithTag(tag).transform.position;

		// Puts the player 2 units along x from the door, at the door's z, keeping the player's own
		// height.
		playerObj.transform.position = new Vector3(doorPos.x + 2, playerPos.y, doorPos.z);

		Vector3 delta = playerObj.transform.position - playerPos;

		// Moving the camera by the same delta keeps its offset to the player unchanged.
		Camera.main.transform.position += delta;
	}
}
