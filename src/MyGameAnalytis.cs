/*
 * Sends GameAnalytics progression events. Start delays SDK initialisation by 0.4 seconds and then
 * reports a start. EndLevel and failLevel send events tagged with DataManager's level number and
 * high score.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class MyGameAnalytis : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds the method by its name string, so renaming executeNow would stop this call
        // without a compile error.
        Invoke("executeNow", 0.4f);
    }

    void executeNow()
    {
        GameAnalytics.Initialize();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Game Start");
    }

    public void EndLevel()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level Completed " + DataManager.instance.getLevelNo);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Best Score " + DataManager.instance.getHighScore);
    }


    public void failLevel()
    {
        // This failure event uses the Complete status; only the event text marks it as a failure.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level Failed " + DataManager.instance.getLevelNo);
    }
}
