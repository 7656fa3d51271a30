// Stand-in for Unity's runtime services: time, input, logging, saved data, application, levels, resources, downloads, JSON and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, unscaledDeltaTime, timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors print like plain logs here, with no severity, unlike Unity.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
	}

	public static class Input
	{
		internal static Vector3 pointer;
		internal static bool pressed, wasPressed;
		static bool down, held, up;
		static Collider2D mouseTarget;
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get { return pointer; } }
		/// <summary>
		/// Only button 0 ever answers here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void BeginFrame()
		{
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			held = pressed;
			wasPressed = pressed;
		}

		// Like Unity: the collider under the pointer gets OnMouseDown, then OnMouseDrag each held frame, then OnMouseUp.
		internal static void SendMouseEvents()
		{
			// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, which Unity also
			// sends, are never sent here.
			if (down)
			{
				var cam = Camera.main;
				mouseTarget = cam == null ? null : Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(pointer), ~(1 << 2))
					.OrderBy(c => c.transform.position.z).FirstOrDefault();
				if (mouseTarget) mouseTarget.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			else if (held && mouseTarget) mouseTarget.gameObject.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
			if (up && mouseTarget)
			{
				var t = mouseTarget;
				mouseTarget = null;
				t.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, unlike Unity, which stores them between
		/// runs.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string version = "1.0";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return Levels.current < 0 ? "" : Levels.names[Levels.current]; } }
		public static int loadedLevel { get { return Levels.current; } }
		/// <summary>
		/// Records and logs the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { Levels.Queue(Levels.IndexOf(name), null); }
		public static void LoadLevel(int index) { Levels.Queue(index, null); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Levels.IndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { var op = new AsyncOperation { level = index }; AsyncOperation.running.Add(op); return op; }
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }

	// A level load runs over frames: progress rises and holds at 0.9 until allowSceneActivation, then the level loads at the end of a frame.
	public class AsyncOperation : YieldInstruction
	{
		internal static readonly List<AsyncOperation> running = new List<AsyncOperation>();
		internal int level = -1;
		bool loadQueued;
		public float progress { get; private set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;

		internal static void Advance()
		{
			foreach (var op in running.ToList())
			{
				if (op.level < 0) { op.progress = 1; op.isDone = true; running.Remove(op); continue; }
				op.progress = Mathf.Min(0.9f, op.progress + 0.15f);
				if (op.progress >= 0.9f && op.allowSceneActivation && !op.loadQueued) { op.loadQueued = true; Levels.Queue(op.level, op); running.Remove(op); }
			}
		}
		internal void Finish() { progress = 1; isDone = true; }
	}

	internal static class Levels
	{
		public static readonly List<string> names = new List<string>();
		public static readonly List<Action> builders = new List<Action>();
		public static int current = -1;
		static int queued = -1;
		static AsyncOperation queuedOp;

		public static int IndexOf(string name) { return names.IndexOf(name); }
		public static void Queue(int index, AsyncOperation op) { queued = index; queuedOp = op; }

		public static void ProcessQueued()
		{
			if (queued < 0) return;
			int index = queued;
			var op = queuedOp;
			queued = -1; queuedOp = null;
			Load(index);
			if (op != null) op.Finish();
		}

		public static void Load(int index)
		{
			foreach (var go in Engine.Objects.ToList())
				if (go && go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
			var kept = Engine.Objects.ToList();
			current = index;
			builders[index]();
			foreach (var go in kept)
				if (go && go.activeInHierarchy)
					foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.enabled) Engine.Call(mb, "OnLevelWasLoaded", index);
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		internal static readonly int machineMemory = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int systemMemorySize = machineMemory;
		public static string deviceUniqueIdentifier = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object
		{
			if (assets.TryGetValue(path, out var a) && a is T t) return t;
			// An unregistered AudioClip path gets a new one-second clip, where Unity returns null
			// for a missing asset; any other missing type gives null.
			if (typeof(T) == typeof(AudioClip)) { var clip = new AudioClip { name = path, length = 1f }; assets[path] = clip; return (T)(Object)clip; }
			return null;
		}
		/// <summary>
		/// Finishes at once and frees nothing here.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}

	// Downloads for real: http(s) with HttpClient, file:// from disk.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath)) : client.GetByteArrayAsync(url);
			// Blocks for up to ten seconds, unlike Unity's WWW, which downloads in the background
			// while isDone stays false.
			try { task.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { }
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : task.IsCompleted ? null : "not done"; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	// The device's Java side, answered from the model the host sets: installed packages and started activities.
	public class AndroidJavaObject
	{
		internal object value;
		internal AndroidJavaObject(object value) { this.value = value; }
		public AndroidJavaObject(string className, params object[] args) { value = className; }

		/// <summary>
		/// Only these methods are answered from the host's model; any other name throws here, where
		/// Unity calls into Java.
		/// </summary>
		public T Call<T>(string method, params object[] args)
		{
			object result;
			switch (method)
			{
				case "getPackageManager": result = new AndroidJavaObject("PackageManager"); break;
				case "getInstalledPackages": result = new AndroidJavaObject(Host.InstalledPackages.ToList()); break;
				case "size": result = ((List<string>)value).Count; break;
				case "get": result = new AndroidJavaObject(((List<string>)value)[(int)args[0]]); break;
				case "getLaunchIntentForPackage": result = Host.InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("intent:" + args[0]) : null; break;
				default: throw new NotSupportedException(method);
			}
			return (T)result;
		}
		public void Call(string method, params object[] args)
		{
			if (method == "startActivity" && args[0] is AndroidJavaObject intent) Host.StartedActivities.Add(((string)intent.value).Substring("intent:".Length));
		}
		public T Get<T>(string field) { return field == "packageName" ? (T)value : default(T); }
		public T GetStatic<T>(string field) { return field == "currentActivity" ? (T)(object)new AndroidJavaObject("Activity") : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		public static AsyncOperation LoadSceneAsync(string name) { return Application.LoadLevelAsync(name); }
	}
}
