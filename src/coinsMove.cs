/*
 * Animates a reward coin. On enable it pops in with a bounce and, after 0.01 seconds, follows a
 * two-point Catmull-Rom path from position to destination with a staggered delay. On arrival it
 * hides its sprite, shakes the destination icon and plays a sound. It then scales the icon and
 * snaps itself back to its start point. A static counter shared by all coins fires the end event
 * once more than ten have arrived.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class coinsMove : MonoBehaviour
{
    public GameObject destination;
    public int add;
    public float time = 0.2f;
    Vector3 randomDirection;
    public SpriteRenderer coindestination;
    public AudioSource CoinSound;
    float radius = 2f;
    Vector3[] path = new Vector3[2];
    public static float delay;
    public int st, final, total = 50;
    public Transform position;
    public bool isLastCoin;
    public GameObject parent;
    private static bool check;
    public UnityEvent end;

    private void OnEnable()
    {
        transform.DOScale(Vector3.zero, 0);
        transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.7f).SetEase(Ease.OutBounce);
        // These statics are shared by all coins; each enable resets the delay to 0.1 before any
        // coin's coinanimation runs 0.01 seconds later.
        check = false;
        delay = 0.1f;
        Invoke("coinanimation", 0.01f);
        GetComponent<SpriteRenderer>().enabled = true;
    }

    public void coinanimation()
    {
        var x_pos = GetComponent<Transform>().position.x;
        var y_pos = GetComponent<Transform>().position.y;
        randomDirection = new Vector3(UnityEngine.Random.Range((x_pos - radius), (x_pos + radius)), UnityEngine.Random.Range((y_pos - radius), (y_pos + radius)));
        path[0] = position.position;
        path[1] = destination.transform.position;
        // The path takes 1 + time (1.2 seconds by default); the shared delay grows by 0.1 for each
        // coin that starts, so the third coin waits 0.3 seconds.
        transform.DOPath(path, (1 + time), PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.InQuad).OnComplete(Animation).SetDelay(delay);
        delay += 0.1f;
    }

    private void GoToDestination()
    {
        transform.DOMove(destination.transform.position, (0.1f + time), false).SetEase(Ease.InCirc).OnComplete(Animation);
    }

    private void Animation()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        coindestination.transform.DOShakeScale(0.01f, 1, 10, 90, true).OnComplete(destroy);
        check = true;
        CoinSound.Play();
    }

    IEnumerator latelevelcomplete(float time)
    {
        yield return new WaitForSeconds(time);
    }

    static int count = 0;
    private void destroy()
    {
        coindestination.transform.DOScale(new Vector3(0.25f, 0.25f, 0.25f), 0.1f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            // This runs on every update of the icon's scale tween, holding the coin at its start
            // point; the last coin also hides the parent.
            transform.position = position.position;
            if (isLastCoin)
            {
                parent.SetActive(false);
            }
        });
        // Each arrival checks the count 1 second later; the first check that sees more than 10
        // resets it and fires end, so 12 coins fire end once.
        count += 1;
        Invoke("endcoins", 1);
    }
    private void endcoins()
    {
        if (count > 10)
        {
            count = 0;
            end.Invoke();
        }
    }
}
