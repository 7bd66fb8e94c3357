/*
 * Lazy singleton base. instance returns the cached T, else one found in the scene, else a new
 * GameObject named after T with a T added. isInstance checks for one without creating it.
 */
using UnityEngine;

/// <summary>
/// シングルトン: 生きているTを探し、無ければTを持つGameObjectを作る
/// </summary>
public class SingleObject<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
			}
			return _instance;
		}
	}

	public static bool isInstance
	{
		get { return _instance != null || FindObjectOfType<T>() != null; }
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
