using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
	public float speed = 3.0f;
	public float rotationSmoothing = 2.0f;
	public Vector3 forwardDirection;

	public Text playerThinkingText;

	private Vector3 movement;
	private Quaternion forwardRotation;
	private Rigidbody playerRigidbody;
	private Quaternion deltaRotation;
	private Animator anim;

	private bool spawned;
	private bool spacePressed;
	private float decay = 0.0f;

	void Awake()
	{
		playerRigidbody = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		// Taken once here, so forwardDirection must be set before Awake; later changes are
		// ignored.
		deltaRotation = Quaternion.FromToRotation(Vector3.forward, forwardDirection);
		forwardRotation = playerRigidbody.transform.rotation;

		// The first thought shows 0.7 s after Awake, without a key.
		Invoke("ShowThinking", 0.7f);
	}

	//Update is called once per frame; a key-down lasts that frame only, which may have no physics step
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
			spacePressed = true;
	}

	//FixedUpdate is called at a fixed time step, in step with the physics.
	void FixedUpdate()
	{
		//Store the current horizontal input in the float horizontalInput
		float horizontalInput = Input.GetAxisRaw("Horizontal");
		//Store the current vertical input in the float verticalInput
		float verticalInput = Input.GetAxisRaw("Vertical");

		Move(horizontalInput, verticalInput);

		//Animate the player
		Animating(horizontalInput, verticalInput);

		//reset thinking-bubble
		Reset();

		if (spacePressed)
		{
			spacePressed = false;
			// A press within 2.5 s of the last shown line is dropped, not queued, since the flag
			// is cleared first.
			if (decay <= 0)
			{
				decay = 2.5f;
				spawned = true;
				playerThinkingText.text = GameManager.instance.nextThinkingByKeyboard();
				playerThinkingText.color = Color.white;
			}
		}
	}

	void Move(float h, float v)
	{
		// Set the movement vector based on the axis input.
		movement.Set(h, 0, v);

		// Normalise the movement vector and make it proportional to the speed per second.
		movement = movement.normalized * speed * Time.deltaTime;

		// Apply camera rotation to movement
		movement = deltaRotation * movement;

		// Move the player to it's current position plus the movement.
		playerRigidbody.MovePosition(transform.position + movement);

		// Calculate player's object rotation
		if (movement.sqrMagnitude > 0)
		{
			// Only while moving, so released keys leave the player facing its last direction.
			forwardRotation = Quaternion.LookRotation(movement);
		}

		// t is 2 × 0.02 = 0.04, so each step turns 4% of the way toward forwardRotation.
		playerRigidbody.MoveRotation(Quaternion.Lerp(playerRigidbody.rotation, forwardRotation,
			rotationSmoothing * Time.deltaTime));
	}

	void ShowThinking()
	{
		playerThinkingText.text = GameManager.instance.nextThinkingByKeyboard();
		playerThinkingText.color = Color.white;
	}

	void Animating(float h, float v)
	{
		//Create a boolean that is true if either of the input axes is non-zero.
		bool walking = h != 0f || v != 0f;

		//Tell the animator whether or not the player is walking.
		anim.SetBool("IsWalking", walking);
	}

	void Reset()
	{
		// Counts down only after a space press; the first thought from Awake starts no wait.
		if (spawned)
		{
			if (decay > 0)
			{
				decay -= Time.deltaTime;
			}
			if (decay < 0)
			{
				decay = 0f;
				spawned = false;
			}
		}
	}
}
