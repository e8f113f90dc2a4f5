/*
 * On enable, the coin pops in with a bounce, then flies along a two-point curved path from a
 * random point near its start to the destination object. On arrival its image is hidden and the
 * destination icon is shaken, then rescaled while being snapped to the anchored position of
 * `position`. Every arrival bumps a counter shared by all coins, and one second later the end
 * event fires if that counter has passed ten.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CoinsAnimation : MonoBehaviour
{
    public GameObject destination;
    public int add;
    Vector3 randomDirection;
    public Image coindestination;
    public float time = 0.2f;
    float radius = 50;
    Vector3 posnew;
    public static float delay;
    Vector3[] path = new Vector3[2];
    public int st;
    public int total = 50;
    public int final;
    static bool check;
    /// <summary>
    /// Static, so arrivals from every coin instance add to the same total.
    /// </summary>
    static int count = 0;
    public RectTransform position;
    public UnityEvent end;
    private void OnEnable()
    {
        // Scale is set to zero instantly so the bounce grows from nothing.
        transform.DOScale(Vector3.zero, 0);
        transform.DOScale(Vector3.one, time).SetEase(Ease.OutBounce);
        check = false;
        delay = 0.1f;
       
        coinanimation();
        GetComponent<Image>().enabled = true;

    }

    public void coinanimation()
    {
      
        var x = GetComponent<RectTransform>().position.x;
        var y = GetComponent<RectTransform>().position.y;
        // Picks a point in a 100-unit square around the coin; for x = 200 the x lies between 150
        // and 250.
        randomDirection = new Vector3(Random.Range(x - radius, x + radius), Random.Range(y - radius, y + radius));
            path[0] = randomDirection;

            path[1] = destination.transform.position;
            transform.DOPath(path, time, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.InQuad).OnComplete(Animation);
            delay= delay + 0.1f;
    }

    void GoToDestination()
    {
        print("start");
        transform.DOMove(destination.transform.position, time).SetEase(Ease.InCirc).OnComplete(Animation);
    }
    void Animation()
    {
        GetComponent<Image>().enabled = false;
        coindestination.transform.DOShakeScale(0.01f, 1, 10, 90, true).OnComplete(destroy);
        check = true;
    }

   IEnumerator latelevelcomplete(float time)
    {
    
        yield return new WaitForSeconds(time);
        

    }
    
    void destroy()
    {
        coindestination.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear).OnUpdate(() => {
            coindestination.gameObject.GetComponent<RectTransform>().DOAnchorPos(position.anchoredPosition, 0);
        });
        count++;
        Invoke("endcoins", 1f);
    }
    void endcoins() {
        if (count > 10)
        {
            // Resetting before invoking lets the next batch count again from zero.
            count = 0;
            end.Invoke();
        }
    }

}
