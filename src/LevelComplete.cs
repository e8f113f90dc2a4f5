/*
 * Runs once when the level-complete screen starts. It shows the level title and scores, reports
 * the level end, and stores progress for the next load. saveVal advances the level number, raises
 * player speed by 2 while below 120 and NPC speed by 2 while below 70, and records the score, a
 * continued-load flag and the current MaxEnemies. Both failure counters are then cleared and the
 * level slider is hidden. Two delayed coroutines follow: a rate-us check after 0.1 s and an ad
 * sequence after 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {


	Text levelCompleteText ;
    Text ScoreTxt, bestScoreTxt;
    
    int currentLevel;

    void Start ()
    {
        // Read before saveVal increments the stored level, so currentLevel is the level just
        // finished and the rate-us check uses that number.
        currentLevel = DataManager.instance.getLevelNo;
        levelCompleteText = GameObject.FindGameObjectWithTag("LevelCompleteText").GetComponent<Text>();
        ScoreTxt = GameObject.FindGameObjectWithTag("ScoreText").GetComponent<Text>();
        bestScoreTxt = GameObject.FindGameObjectWithTag("HighScoreText").GetComponent<Text>();
        // Also runs before saveVal, so the title shows the completed level rather than the next
        // one.
        getScore();

        if (GameManager.instance != null)
        {
            
            GameManager.instance.myGameAnalytics.EndLevel();

            GameManager.instance.isLevelComplete = true;
        }

        StartCoroutine(rateUsCheck(0.1f));

        saveVal();

        DataManager.instance.getFailCounter = 0;

        DataManager.instance.getFailCounterSpeed = 0;
        

        //DISABLING LEVEL SLIDER
        GamePlayUi.instance.lvlSliderObj.SetActive(false);

        StartCoroutine(showAd());
    }


    IEnumerator rateUsCheck(float time)
    {
        yield return new WaitForSeconds(time);

        if (DataManager.instance.getRateUsId == 0)
        {
            // Every fourth completed level (4, 8, 12, ...) opens the rate-us panel, provided
            // getRateUsId is still 0.
            if (currentLevel % 4 == 0)
            {
                GamePlayUi.instance.rateUsPanel.SetActive(true);
            }
        }
        else
        {
            print("no Rate");
        }
    }

    IEnumerator showAd()
    {
        yield return new WaitForSeconds(0.3f);

        ZalrefenSdk.Instance.ShowSequence(0);
    }




    void getScore()
    {
        levelCompleteText.text = "LEVEL " + DataManager.instance.getLevelNo.ToString() + " \n COMPLETE";

        // Without a GameManager only the title is written and the score labels keep their current
        // text.
        if (GameManager.instance == null)
            return;

        ScoreTxt.text = GameManager.instance.GetScore().ToString();

        if (GameManager.instance.GetScore() > DataManager.instance.getHighScore)
        {
            DataManager.instance.getHighScore = GameManager.instance.GetScore();
            bestScoreTxt.text = DataManager.instance.getHighScore.ToString(); 
        }
        else
        {
            bestScoreTxt.text = DataManager.instance.getHighScore.ToString();
        }
    }

	public void nextLevel()
    {
        GamePlayUi.instance.mainPlayScreen.SetActive(false);
		SceneManager.LoadScene ("GamePlay");
	}

    void saveVal()
    {
        if (DataManager.instance == null)
            return;        

        DataManager.instance.getLevelNo++;        

        // A speed rises only while below its cap; for example 116 goes to 118, then 120, and then
        // stops changing.
        if (DataManager.instance.getPlayerSpeed < 120)
        {
            DataManager.instance.getPlayerSpeed = DataManager.instance.getPlayerSpeed + 2;
        }
        
        if (DataManager.instance.getNpcSpeed < 70)
        {
            DataManager.instance.getNpcSpeed = DataManager.instance.getNpcSpeed + 2;
        }
        

        DataManager.instance.getPrevScore = GameManager.instance.GetScore();
        // 1 marks the next GamePlay load as following a completed level; GameOver.retry sets it
        // back to 0.
        DataManager.instance.getIsLevelCompLoad = 1;
        DataManager.instance.getMaxEnemies = lvlMnager.instance.MaxEnemies;
        
        
    }
}
