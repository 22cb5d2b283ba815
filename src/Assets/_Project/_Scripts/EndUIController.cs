using UnityEngine;
using UnityEngine.UI;

public class EndUIController : MonoBehaviour
{
	public Text endText;

	// Use this for initialization
	void Awake()
	{
		// Set in Awake so the text is in place before the first frame.
		endText.text = "The end...";
	}
}
