using UnityEngine;

namespace BrineRo
{
	/// <summary>
	/// One T per scene: the scene's own if it holds one, else a new GameObject with a T. After a scene
	/// load the old one is destroyed and counts as null, so the next scene gets its own.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					T[] found = FindObjectsOfType<T>();
					instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
