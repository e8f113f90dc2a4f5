/*
 * On enable, lights an indication mark when the player can afford any of five characters whose
 * flag is still 0, or has reached either of two retention day thresholds whose reward flag is
 * still 0; otherwise it hides the mark.
 */
using UnityEngine;

public class mianMenu : MonoBehaviour {

    public GameObject indicationMark;


    private void OnEnable()
    {
        // Without a GameManager the mark keeps its current state.
        if (GameManager.instance != null)
        {
            checkIndication();
        }
        
    }

    void checkIndication()
    {
        // Checks run in order and stop at the first match. PlayerPrefs keys "2", "3", "4", "6" and
        // "7" pair with charPrices[0] to [4], and an unset key reads as 0.
        if (DataManager.instance.Coins >= GameManager.instance.charPrices[0] && PlayerPrefs.GetInt("2") == 0)
        {
            indicationMark.SetActive(true);
        }
        else if (DataManager.instance.Coins >= GameManager.instance.charPrices[1] && PlayerPrefs.GetInt("3") == 0)
        {
            
            indicationMark.SetActive(true);
        }
        else if (DataManager.instance.Coins >= GameManager.instance.charPrices[2] && PlayerPrefs.GetInt("4") == 0)
        {


            indicationMark.SetActive(true);
        }
        else if (DataManager.instance.Coins >= GameManager.instance.charPrices[3] && PlayerPrefs.GetInt("6") == 0)
        {


            indicationMark.SetActive(true);
        }
        else if (DataManager.instance.Coins >= GameManager.instance.charPrices[4] && PlayerPrefs.GetInt("7") == 0)
        {


            indicationMark.SetActive(true);
        }
        //RETENTION REWARDS logic
        else if (GameManager.instance.getDays() >= GameManager.instance.fixedDaysRetention[0] && PlayerPrefs.GetInt("R1")== 0 )        
        {
            indicationMark.SetActive(true);
        }
        else if (GameManager.instance.getDays() >= GameManager.instance.fixedDaysRetention[1] && PlayerPrefs.GetInt("R2") == 0)
        {
            indicationMark.SetActive(true);
        }
        else
        {

            indicationMark.SetActive(false);
        }
    }
}
