/*
 * Drains a UI Image's fill from full to empty over fillTime seconds, starting full again on each
 * enable. Once the fill is 0.01 or less, it hides GamePlayUi's rewarded-video button.
 */
using UnityEngine;
using UnityEngine.UI;

public class fillImgScript : MonoBehaviour {
    Image fillImg;
    public float fillTime = 2f;
    float transition;
    void OnEnable()
    {
        fillImg = GetComponent<Image>();
        transition = 1f;
    }
    // Update is called once per frame
    void Update()
    {
        if (transition >= 0f)
        {
            // With the default 2 seconds, each second removes 0.5 of the fill; the value can step
            // just below 0 on the last frame before the check stops it.
            transition -= Time.deltaTime * 1 / fillTime;
            fillImg.fillAmount = transition;
        }

    if(fillImg.fillAmount <= 0.01){
        GamePlayUi.instance.rewardedVideoBtn.SetActive(false);
    }
    }
}
