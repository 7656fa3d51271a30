using UnityEngine;

namespace Zalmera
{
	/// <summary>
	/// World points at the middle of each edge of this camera's view, read as the camera moves.
	/// </summary>
	public class Cam2D : MonoBehaviour
	{
		public static Cam2D Instance;

		void Awake()
		{
			Instance = this;
		}

		public Vector3 MiddleLeft { get { return ViewPoint(0, 0.5f); } }
		public Vector3 MiddleRight { get { return ViewPoint(1, 0.5f); } }
		public Vector3 BottomCenter { get { return ViewPoint(0.5f, 0); } }
		public Vector3 TopCenter { get { return ViewPoint(0.5f, 1); } }

		Vector3 ViewPoint(float x, float y)
		{
			return GetComponent<Camera>().ViewportToWorldPoint(new Vector3(x, y, 0));
		}
	}
}
