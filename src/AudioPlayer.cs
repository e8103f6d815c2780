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

    void Update()
    {
        // While set, the clip plays on every frame, not just once.
        if ( OnAwake )
            Grid.soundManager.PlaySingleClip("fire_impact", 1);

    }
}
