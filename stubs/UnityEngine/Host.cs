// Stand-in for what Unity's player and editor supply: frames, the pointer, UI events, contacts, the level list, layer names, assets and the device model.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly string[] Layers = new string[32];
		public static string[] SortingLayers = { "Default" };
		public static readonly List<string> InstalledPackages = new List<string>();
		public static readonly List<string> StartedActivities = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> Logs = new List<string>();
		public static bool Quiet;

		static Host() { Reset(); }

		internal static void Print(string line)
		{
			Logs.Add(line);
			if (!Quiet) Console.WriteLine(line);
		}

		// Destroys every object (OnDisable, OnDestroy) and forgets the saved data, the levels, the pointer and the device model.
		public static void Reset()
		{
			Engine.Reset();
			Levels.names.Clear();
			Levels.builders.Clear();
			Levels.current = -1;
			PlayerPrefs.DeleteAll();
			Resources.assets.Clear();
			Physics2D.ignored.Clear();
			Input.pointer = Vector3.zero;
			Input.pressed = Input.wasPressed = false;
			Application.version = "1.0";
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SystemInfo.systemMemorySize = SystemInfo.machineMemory;
			Screen.width = 1280; Screen.height = 720;
			Array.Clear(Layers, 0, Layers.Length);
			Layers[0] = "Default"; Layers[1] = "TransparentFX"; Layers[2] = "Ignore Raycast"; Layers[4] = "Water"; Layers[5] = "UI";
			foreach (var list in new[] { InstalledPackages, StartedActivities, OpenedUrls, Logs }) list.Clear();
		}

		public static void Frame(float deltaTime = 1f / 60f) { Engine.Frame(deltaTime); }
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Engine.Frame(deltaTime);
		}

		public static void Level(string name, Action build) { Levels.names.Add(name); Levels.builders.Add(build); }
		public static void LoadLevel(int index) { Levels.Load(index); }
		public static void Asset(string name, Object asset) { Resources.assets[name] = asset; }

		public static void Pointer(Vector2 screenPosition, bool pressed) { Input.pointer = screenPosition; Input.pressed = pressed; }
		public static void PointerWorld(Vector3 worldPosition, bool pressed) { Pointer(Camera.main.WorldToScreenPoint(worldPosition), pressed); }

		// Calls a UI handler on every component of the object that implements it, as Unity's EventSystem would.
		public static void Execute<T>(GameObject target, Action<T, PointerEventData> call) where T : IEventSystemHandler
		{
			var data = new PointerEventData(null) { position = Input.mousePosition };
			foreach (var handler in target.GetComponents<T>()) call(handler, data);
		}
		public static void Click(GameObject target) { Execute<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e)); }

		// Sends a contact or trigger message (OnCollisionEnter2D, OnTriggerStay2D, ...) to both colliders' objects.
		public static void Contact(string message, Collider2D a, Collider2D b)
		{
			bool collision = message.StartsWith("OnCollision");
			a.gameObject.SendMessage(message, collision ? (object)new Collision2D { collider = b, otherCollider = a } : b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, collision ? (object)new Collision2D { collider = a, otherCollider = b } : a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
