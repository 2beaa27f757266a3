using Unity.Netcode;
using UnityEngine;

/// <summary>
/// Unlike Singleton, this neither persists across scenes nor removes duplicates; it only logs them.
/// </summary>
public class NetworkSingleton<T> : NetworkBehaviour where T : Component
{
	private static T _instance;
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				// Find the singleton in the scene
				T[] instances = (T[])FindObjectsOfType(typeof(T));
                if (instances.Length > 0)
                {
                    // With several instances, the first one found is used.
                    _instance = instances[0];
                }
                if (instances.Length > 1)
				{
					Debug.LogError($"There is more than one {typeof(T).Name} in the scene.");
				}
				if (_instance == null)
				{
					// Create a new instance of the singleton if there isn't one
					GameObject gameObject = new GameObject();
					// The created object is named with a leading underscore, e.g. "_GameManager".
					gameObject.name = string.Format("_{0}", typeof(T).Name);
					_instance = gameObject.AddComponent<T>();
				}
            }
			return _instance;
		}
	}
}
