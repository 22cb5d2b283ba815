using UnityEngine;

public class CameraFollow : MonoBehaviour
{	
	public Transform target;			//The target is the player

	private Vector3 offset;			//private keeps this variable from being displayed in the inspector.
	/// <summary>
	/// Used as a per-second Lerp factor; Lerp clamps at 1, so a value of 1 / fixed deltaTime or
	/// more snaps straight to the target.
	/// </summary>
	public float smoothing = 5f;			//controls how much smoothing is done
						
	/// <summary>
	/// The offset is taken once from the scene layout, so target must be assigned before Start.
	/// </summary>
	void Start ()
	{
		
		//offset for each game will be defined on startup
		offset = transform.position - target.position;		//transform.position is pointing to the main_camera.	
		
	}
	
						// Executed immediately before the physics step in the update
	void FixedUpdate ()
	{
		//Vector 3 is being defined as the target's position + the offset, so the camera follows the player
		Vector3 newCamPosition = target.position + offset;
		//Smoothing, to move the transform with vector 3 (the target's position + offset), 						
		transform.position = Vector3.Lerp (transform.position, newCamPosition, smoothing * Time.deltaTime);
	}
}
