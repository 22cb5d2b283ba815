using UnityEngine;

public class LockRotation : MonoBehaviour {

	Quaternion initialRotation;
	Vector3 initialDeltaPos;

	// Use this for initialization
	void Start () 
	{
		initialRotation = transform.rotation;
		// Needs a parent transform; the offset is kept relative to it.
		initialDeltaPos = transform.position - transform.parent.position ;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Restores the starting rotation and the offset from the parent, undoing any turn
		// inherited from the parent.
		if (!transform.rotation.Equals (initialRotation)) 
		{
			transform.rotation = initialRotation;
			transform.position = transform.parent.position + initialDeltaPos;
		}
	}
}
