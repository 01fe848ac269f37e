using UnityEngine;

/// <summary>
/// One instance of T per game, made on a new GameObject the first time it is asked for.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T m_Instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new game gets a new one.
            if (m_Instance == null)
            {
                m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return m_Instance;
        }
    }
}
