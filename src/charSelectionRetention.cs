/*
 * Shows a character's day-retention progress on the selection screen. Each enable looks up the
 * required day count by daysId and compares it with GameManager.getDays. It then either hides the
 * progress bar, recording the unlock in PlayerPrefs under uniqueName, or shows current and
 * required days. SelectBtn stores the chosen id in DataManager and GameManager and switches from
 * the selection panel to the main play screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class charSelectionRetention : MonoBehaviour
{
    public int daysId;
    public string uniqueName;
    public Text currentDayTxt, fixedDayTxt;
    public int fixedDays;
    public GameObject retentionBar;

    private void OnEnable()
    {
        // With no GameManager instance, nothing is updated and the bar keeps whatever state it
        // had.
        if (GameManager.instance == null)
        {
            return;
        }
        assignFixedDays();
        int _currentDays = GameManager.instance.getDays();

        fixedDayTxt.text = "/" + fixedDays.ToString();

        // Both branches hide the bar; the first also writes the unlock flag, so the write happens
        // once. With 3 of 5 days the bar shows "3" and "/5".
        if (_currentDays >= fixedDays)
        {
            if (PlayerPrefs.GetInt(uniqueName) != 1)
            {
                PlayerPrefs.SetInt(uniqueName, 1);
                retentionBar.SetActive(false);
            }
            else
            {
                retentionBar.SetActive(false);
            }
        }
        else
        {
            retentionBar.SetActive(true);
            currentDayTxt.text = _currentDays.ToString();
        }
    }

    private void assignFixedDays()
    {
        fixedDays = GameManager.instance.fixedDaysRetention[daysId];
    }

    public void SelectBtn(int id)
    {
        // R1 and R2 become 1 the first time keys "5" and "8" are 1, and are not cleared here.
        if (PlayerPrefs.GetInt("5") == 1 && PlayerPrefs.GetInt("R1") == 0)
        {
            PlayerPrefs.SetInt("R1", 1);
        }
        if (PlayerPrefs.GetInt("8") == 1 && PlayerPrefs.GetInt("R2") == 0)
        {
            PlayerPrefs.SetInt("R2", 1);
        }

        DataManager.instance.playerId = id;
        GameManager.instance.characterSelected(id);
        GamePlayUi.instance.charSelectionPanel.SetActive(false);
        GamePlayUi.instance.mainPlayScreen.SetActive(true);
    }
}
