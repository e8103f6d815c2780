/*
 * Keeps one Managers object alive across scene loads. The first instance to wake registers itself
 * and is kept, and any later copy destroys its own GameObject.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
    private static Managers s_Instance;

    public static Managers Instance
    {
        get
        {
            return s_Instance;
        }
        private set
        {
            s_Instance = value;
        }
    }

    void Awake()
    {
        if (Instance != null)
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
            return;
        }
        s_Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
