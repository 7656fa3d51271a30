using UnityEngine;

/// <summary>
/// The live T in the level, or null; found once and kept while it lives.
/// </summary>
public static class Singleton<T> where T : MonoBehaviour
{
	static T cached;

	public static T instance
	{
		get
		{
			if (cached == null)
			{
				cached = Object.FindObjectOfType<T>();
			}
			return cached;
		}
	}
}
