// Stand-in for the Unity engine: the components, input, text and scene loading that the game's scripts call.
namespace UnityEngine
{
	public class Camera : Component
	{
		public float aspect = 16f / 9;
		public float fieldOfView = 60;

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class Rigidbody : Component
	{
		public Quaternion rotation => transform.rotation;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}
	}

	public class Animator : Component
	{
		readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			values[name] = value;
		}

		public bool GetBool(string name)
		{
			return values.GetValueOrDefault(name);
		}
	}

	// A sphere of half a unit around its object's position; a trigger tells its behaviours when another collider enters it.
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public enum KeyCode { Space, W, A, S, D }

	// The host presses and releases keys; a press is down for the next frame only.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static float GetAxisRaw(string axisName)
		{
			// Any name but "Horizontal" reads W and S here; Unity throws for an axis that is not
			// set up.
			return axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
		}

		static float Axis(KeyCode positive, KeyCode negative)
		{
			return (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static void Press(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene loads at the end of the step.
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}
