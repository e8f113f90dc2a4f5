/*
 * Deactivates its GameObject time seconds after each enable. Deactivation stops the coroutine, so
 * every enable starts a new countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class offItems : MonoBehaviour
{
    public float time = 0.5f;

    private void OnEnable()
    {
        StartCoroutine(offMe(time));
    }

    IEnumerator offMe(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
