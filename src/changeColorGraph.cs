/*
 * Each frame, sets this Image's fill from GameManager's graph distance. On levels 1 and 2 it also
 * pauses the game at set fill levels to show a tap prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeColorGraph : MonoBehaviour {

    Image fillImg;
    bool flag;

	void Start () {
        fillImg = GetComponent<Image>();
        fillImg.fillAmount = 0f;
	}
	
	void Update () {
        fillProg();
	}

    void fillProg()
    {
        // InverseLerp maps a distance of distToAttackGraph + 10 to fill 0 and 45 to fill 1,
        // clamped; with distToAttackGraph 5, a distance of 30 gives (30-15)/(45-15) = 0.5.
        fillImg.fillAmount = Mathf.InverseLerp(GameManager.instance.distToAttackGraph + 10f, 45f, GameManager.instance.distanceGraph);

        if (DataManager.instance.getLevelNo == 1 || DataManager.instance.getLevelNo == 2)
        {
            TutFill();
        }

    }


    //TUTORIAL CLASS FOR LEVEL ONE AND TWO
    void TutFill()
    {        
        // getGraphTut works as a step counter: 0 pauses at half fill and moves to 1, and 2 pauses
        // above 0.65 and moves to 3. Values 1 and 3 do nothing here, so each pause fires once.
        // Nothing in this class sets Time.timeScale back.
        if (DataManager.instance.getGraphTut == 0)
        {
            if (fillImg.fillAmount >= 0.50f)
            {
                GamePlayUi.instance.tapToHit.gameObject.SetActive(true);
                Time.timeScale = 0f;
                DataManager.instance.getGraphTut = 1;
            }
        }
        else if (DataManager.instance.getGraphTut == 2)
        {
            if (fillImg.fillAmount > 0.65f)
            {
                GamePlayUi.instance.tapToHit.gameObject.SetActive(true);
                Time.timeScale = 0f;
                DataManager.instance.getGraphTut = 3;
            }
        }
    }
}
