// Stand-in for the Unity engine: the scene loading and fixed steps that drive the game's scripts.
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// The host registers a builder for each scene name; it makes the scene's objects and sets their fields.
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static string scene;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly HashSet<(Collider trigger, Collider other)> touching = new HashSet<(Collider, Collider)>();
		internal static bool building;
		internal static string pendingScene;
		internal static int steps;

		// Destroys the scene before, but for what DontDestroyOnLoad keeps, builds the new one and awakes it.
		public static void Load(string sceneName)
		{
			var before = objects.ToList();
			foreach (var obj in before.Where(o => !o.keptOnLoad))
				Object.Destroy(obj);
			building = true;
			builders[sceneName]();
			building = false;
			scene = sceneName;
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !before.Contains(b.gameObject)))
				Send(behaviour, "Awake");
		}

		// One fixed step: Start where due, FixedUpdate, triggers, due Invokes, then the frame it falls in, then a pending scene load.
		public static void Step()
		{
			steps++;
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			SendAll("FixedUpdate");
			var colliders = Object.FindObjectsOfType<Collider>();
			foreach (var trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (var other in colliders.Where(c => c != trigger))
				{
					if ((trigger.transform.position - other.transform.position).sqrMagnitude >= 1)
						touching.Remove((trigger, other));
					else if (touching.Add((trigger, other)))
						foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>())
							Send(behaviour, "OnTriggerEnter", other);
				}
			}
			foreach (var due in invokes.Where(i => i.time <= Time.time + 0.001f).OrderBy(i => i.time).ToList())
			{
				invokes.Remove(due);
				if (!due.target.gameObject.destroyed)
					Send(due.target, due.method);
			}
			Frame();
			if (pendingScene != null)
			{
				var sceneName = pendingScene;
				pendingScene = null;
				Load(sceneName);
			}
		}

		// One rendered frame, with or without a fixed step before it: Update, LateUpdate, then its key presses end.
		public static void Frame()
		{
			SendAll("Update");
			SendAll("LateUpdate");
			Input.EndFrame();
		}

		// Runs fixed steps for that much game time, calling afterStep after each.
		public static void Run(float seconds, Action afterStep = null)
		{
			for (int i = 0; i < MathF.Round(seconds / Time.deltaTime); i++)
			{
				Step();
				afterStep?.Invoke();
			}
		}

		static void SendAll(string message)
		{
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
				Send(behaviour, message);
		}

		// Messages are found by name, private or not.
		internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
		}
	}
}
