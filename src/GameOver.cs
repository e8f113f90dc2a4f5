/*
 * Fills in the game-over screen each time it is enabled. It reads the score labels found by tag,
 * updates the stored high score, hides the in-run score and meter texts while the level slider is
 * showing, and counts the failure. From the second failure since the last completed level onward,
 * each failure lowers the stored player and NPC speeds by one, down to a floor of 36. A revive
 * button is offered only when no revive has been counted and a rewarded video is reported ready.
 * retry hides the screen and reloads the GamePlay scene as a fresh, non-continued load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameOver : MonoBehaviour {

	public Text progText;

	Text ScoreTxt, bestScoreTxt;
    void OnEnable ()
    {
        // The labels are looked up by tag on every enable, so the scene must hold objects tagged
        // ScoreText and HighScoreText that carry Text components.
        ScoreTxt = GameObject.FindGameObjectWithTag("ScoreText").GetComponent<Text>();
        bestScoreTxt = GameObject.FindGameObjectWithTag("HighScoreText").GetComponent<Text>();
        getScore();

        if (GamePlayUi.instance != null)
        {
            if (GamePlayUi.instance.lvlSliderObj.activeInHierarchy)
            {
                GamePlayUi.instance.earningScoreText.gameObject.SetActive(false);
                GamePlayUi.instance.meterText.gameObject.SetActive(false);
            }
        }

        // GraphShowCheck reads this counter to decide whether its hint images appear, and
        // LevelComplete clears it to 0.
        DataManager.instance.getFailCounter++;
        //LOWERING SPEED ON DEATH
        failureSpeed();
        
        if (GameManager.instance !=null)
        {
            GameManager.instance.myGameAnalytics.failLevel();

            // The revive button is offered only while getReviveCounter is zero; any other value
            // hides it.
            if (GameManager.instance.getReviveCounter == 0)
            {
                RewardedVideoActions();
            }
            else
            {
                GamePlayUi.instance.rewardedVideoBtn.SetActive(false);
            }
        }
        

        CheckProg();
    }


	void CheckProg(){
		// Percentage of the level covered, capped at 98; for example slider value 45 of max 50
		// gives 90, shown as "90 % COMPLETED", and 49.9 of 50 shows 98.
		float progress = GamePlayUi.instance.lvlSlider.value / GamePlayUi.instance.lvlSlider.maxValue * 100;
		if (progress > 98) {
		progress = 98;
		}
		progText.text = progress.ToString("0") + " % COMPLETED";
    }


    void failureSpeed()
    {
        if (DataManager.instance == null)
            return;

        DataManager.instance.getFailCounterSpeed++;
        // Only LevelComplete clears this counter, so once it reaches 2 every further failure
        // lowers both speeds; a speed of 37 drops to 36 and then stays there.
        if (DataManager.instance.getFailCounterSpeed >= 2)
        {
            if (DataManager.instance.getPlayerSpeed > 36)
            {
                DataManager.instance.getPlayerSpeed--;
            }
            
            if (DataManager.instance.getNpcSpeed > 36)
            {
                DataManager.instance.getNpcSpeed--;
            }


        }
    }
    

    void RewardedVideoActions()
    {
        
        // When no rewarded video is available the button is left in whatever state it already had.
        if (ZalrefenSdk.Instance.isRewAvailable())
        {
            
            GamePlayUi.instance.rewardedVideoBtn.SetActive(true);
        }
    }

    public void showVideoPressed()
    {
        ZalrefenSdk.Instance.showRewPriority();
    }

    void getScore()
    {       
        ScoreTxt.text = GameManager.instance.GetScore().ToString();

        // Only a strictly greater score replaces the stored high score; a tie keeps it. Both
        // branches then show the stored value.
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

    public void retry()
    {
        if (GamePlayUi.instance != null)
        {
            GamePlayUi.instance.gameOverScreen.SetActive(false);
        }

        // 0 marks the next GamePlay load as a fresh start; LevelComplete sets this to 1 instead.
        DataManager.instance.getIsLevelCompLoad = 0;
        SceneManager.LoadScene("GamePlay");
    }
}
