using UnityEngine;

public class AudioPlayer : MonoBehaviour 
{
    /// <summary>
    /// Plays the clip once at start.
    /// </summary>
    public bool OnStart;
    public bool OnAwake;

    void Start()
    {
        if ( OnStart )
            Grid.soundManager.PlaySingleClip("fire_impact", 1);
    }

    void Awake()
    {
        // Plays the clip once, when the object wakes.
        if ( OnAwake )
            Grid.soundManager.PlaySingleClip("fire_impact", 1);

    }
}
