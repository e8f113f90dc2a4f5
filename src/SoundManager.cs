/*
 * Plays one hit clip through this object's AudioSource, reached through a static instance that the
 * first awakened copy claims.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    AudioSource aSource;
    public static SoundManager instance;
    public AudioClip lanceHitSound;

    void Awake ()
    {
        if (instance ==null)
        {
            instance = this;
        }
    }

	void Start () {
        // playHitSound depends on this reference, so it can only be used after Start has run.
        aSource = GetComponent<AudioSource>();
	}

    public void playHitSound()
    {
        aSource.clip = lanceHitSound;
        aSource.Play();
    }

}
