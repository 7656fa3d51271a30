using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Zalmera
{
	public static class Utilities
	{
		static JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		public static string GetUDID
		{
			get { return SystemInfo.deviceUniqueIdentifier; }
		}

		/// <summary>
		/// The pointer in world space.
		/// </summary>
		public static Vector2 MousePosition
		{
			get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
		}

		public static string SerializeObject<T>(T obj)
		{
			return JsonSerializer.Serialize(obj, jsonOptions);
		}

		public static T DeserializeObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, jsonOptions);
		}

		/// <summary>
		/// Components of every descendant, inactive ones too, but not of the transform itself.
		/// </summary>
		public static List<T> GetChildsComponents<T>(this Transform parent) where T : Component
		{
			List<T> list = new List<T>();
			foreach (Transform child in parent)
			{
				list.AddRange(child.GetComponentsInChildren<T>(true));
			}
			return list;
		}

		/// <summary>
		/// The first hit under the pointer on the mask.
		/// </summary>
		public static RaycastHit2D Ray2D(LayerMask mask)
		{
			return Physics2D.Raycast(MousePosition, Vector2.zero, Mathf.Infinity, mask);
		}

		public static RaycastHit2D[] Ray2DAll(LayerMask mask)
		{
			return Physics2D.RaycastAll(MousePosition, Vector2.zero, Mathf.Infinity, mask);
		}

		public static RaycastHit2D Ray2DCustom(LayerMask mask, Vector2 point)
		{
			return Physics2D.Raycast(point, Vector2.zero, Mathf.Infinity, mask);
		}

		/// <summary>
		/// The first hit straight down from the point.
		/// </summary>
		public static RaycastHit2D Ray2DCustomDown(LayerMask mask, Vector2 point)
		{
			return Physics2D.Raycast(point, Vector2.down, Mathf.Infinity, mask);
		}

		public static string[] SplitStringComma(this string text)
		{
			return text.Split(',');
		}

		/// <summary>
		/// Maps value linearly from [from1, to1] onto [from2, to2].
		/// </summary>
		public static float RemapInterval(float value, float from1, float to1, float from2, float to2)
		{
			return from2 + (value - from1) * (to2 - from2) / (to1 - from1);
		}
	}
}
