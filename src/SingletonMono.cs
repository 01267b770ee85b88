using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind components. Instance is the scene's component of type T,
/// looked up when first read, and again once the one it held is destroyed.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
