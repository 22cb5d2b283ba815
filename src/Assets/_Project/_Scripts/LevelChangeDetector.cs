/*
 * On player contact, asks the game manager to change to the configured level; the flags may refuse
 * the request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelChangeDetector : MonoBehaviour
{
    public string destinationLevel;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		GameManager.instance.TryChangeLevel(destinationLevel);
	}
}
