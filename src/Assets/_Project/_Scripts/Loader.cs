using UnityEngine;
using UnityEngine.UI;

public class Loader: MonoBehaviour
{
	public GameObject gameManager;			//GameManager prefab to instantiate.
	public Text guiTextDialog;

	/// <summary>
	/// Creates the manager only once; later scenes reuse the surviving instance.
	/// </summary>
	void Awake()
	{
		//Check if a GameManager has already been assigned to static variable GameManager.instance or if it's still null
		if (GameManager.instance == null)

			//Instantiate gameManager prefab
			Instantiate(gameManager);
	}
}
