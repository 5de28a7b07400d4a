using UnityEngine;

/// <summary>
/// Base for the scene's single managers and zones. Instance is null once the application is
/// quitting (the instance was destroyed) until ResetApplicationQuitting is called.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            if (instance == null)
            {
                var found = FindObjectsByType<T>(FindObjectsSortMode.None);
                instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return instance;
        }
    }

    public static void ResetApplicationQuitting()
    {
        applicationIsQuitting = false;
    }

    protected virtual void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
