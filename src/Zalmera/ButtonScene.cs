using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
	/// <summary>
	/// A scene arrow in the room: a click (through InputManager's click layer) goes to sceneName.
	/// </summary>
	public class ButtonScene : MonoBehaviour, IClickable
	{
		public Model.Scene sceneName;

		public void MouseDown() { }

		public void MouseUp()
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press");
			EventManager.Instance.TriggerChangeScene(sceneName);
		}
	}
}
