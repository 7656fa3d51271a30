using UnityEngine;
using Zalmera.Model;

namespace Zalmera.Utils
{
	/// <summary>
	/// On the main camera: each scene is an area of the world; a scene change moves the camera into
	/// that area and shows its overlay, and drags scroll the camera inside it.
	/// </summary>
	public class ScreenManager : MonoBehaviour
	{
		[System.Serializable]
		public class SceneArea
		{
			public Scene scene;
			// The camera's x stays between minX and maxX; its y is y.
			public float minX;
			public float maxX;
			public float y;
		}

		public static Scene currentScene;

		public SceneArea[] areas;
		public UIFishtank fishtank;

		void Awake()
		{
			// Subscribed in Awake, so a change raised in the frame the level loads is not missed.
			EventManager.Instance.OnChangeScene += HandleChangeScene;
		}

		void OnDestroy()
		{
			EventManager.Instance.OnChangeScene -= HandleChangeScene;
		}

		void HandleChangeScene(Scene scene)
		{
			DataManager.Instance.PrevScene = currentScene;
			currentScene = scene;

			SceneArea area = Area(scene);
			if (area != null)
			{
				// The camera enters the area at the point nearest to where it was.
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, area.minX, area.maxX), area.y, transform.position.z);
			}

			UIController ui = UIController.Instance;
			if (ui != null)
			{
				ui.IngameOverlay.SetActive(scene == Scene.Ingame || scene == Scene.Garage || scene == Scene.Roof);
				ui.FishtankOverlay.SetActive(scene == Scene.Fishtank);
				ui.MenuOverlay.SetActive(scene == Scene.Menu);
			}

			if (scene == Scene.Fishtank)
			{
				UIFishtank tank = fishtank != null ? fishtank : FindObjectOfType<UIFishtank>();
				if (tank != null) tank.ShowScreen();
			}
		}

		/// <summary>
		/// Moves the camera against a drag's world delta (dragging right moves the view left), x only,
		/// kept inside the current scene's area.
		/// </summary>
		public void TryScroll(Vector3 delta)
		{
			SceneArea area = Area(currentScene);
			if (area == null) return;
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(position.x - delta.x, area.minX, area.maxX);
			transform.position = position;
		}

		SceneArea Area(Scene scene)
		{
			if (areas == null) return null;
			foreach (SceneArea area in areas)
			{
				if (area.scene == scene) return area;
			}
			return null;
		}
	}
}
