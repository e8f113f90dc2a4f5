/*
 * Optionally plays its AudioSource on start when the sound status is 1. It then destroys its own
 * GameObject after time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class destroyItems : MonoBehaviour
{
    public float time = .5f;
    public bool isAudioSource; 
    // Start is called before the first frame update
    void Start()
    {
        if (isAudioSource)
        {
            if (DataManager.instance.getSoundStatus == 1)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        StartCoroutine(offMe(time));
    }

    IEnumerator offMe(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
