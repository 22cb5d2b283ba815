// Stand-in for the Unity engine: objects, components and behaviours, written from what the game's scripts call.
namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones a prefab with its components and their field values, then awakes the clone.
		public static GameObject Instantiate(GameObject original)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (var component in original.components.Skip(1)) // the Transform, first, is made anew
			{
				// A shallow copy: fields that point at the prefab's objects still do, where Unity
				// points them at the clone.
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			Engine.objects.Add(copy);
			foreach (var behaviour in copy.components.OfType<MonoBehaviour>())
				Engine.Send(behaviour, "Awake");
			return copy;
		}

		public static void Destroy(GameObject obj)
		{
			// Unlike Unity, which destroys at the end of the frame, this takes effect at once.
			obj.destroyed = true;
			Engine.objects.Remove(obj);
		}

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.keptOnLoad = true;
		}

		// Components of this type on the active objects of the scene.
		public static T[] FindObjectsOfType<T>()
		{
			return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, keptOnLoad;

		// An object made while a scene is built belongs to it; one made elsewhere is a prefab, never found.
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			if (Engine.building)
				Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls the named method after that much game time, unless the object is destroyed by then.
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}
	}

	// Positions and rotations are kept in world space; moving or turning a transform carries its children along.
	public class Transform : Component
	{
		Vector3 worldPosition;
		Quaternion worldRotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => worldPosition;
			set
			{
				var delta = value - worldPosition;
				worldPosition = value;
				foreach (var child in children)
					child.position += delta;
			}
		}

		public Quaternion rotation
		{
			get => worldRotation;
			set
			{
				var turn = value * Quaternion.Inverse(worldRotation);
				worldRotation = value;
				foreach (var child in children)
				{
					child.position = worldPosition + turn * (child.position - worldPosition);
					child.rotation = turn * child.rotation;
				}
			}
		}
	}
}
