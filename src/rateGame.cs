/*
 * Star rating panel. OnEnable copies two template colors and resets the rating to 1, and
 * starPressed recolors the stars and stores the choice. On submit, a rating above 2 opens the
 * store rating page, and anything lower opens a feedback mail when online. Either way the rate-us
 * flag becomes 1 and the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class rateGame : MonoBehaviour
{
    public GameObject[] stars;
    public GameObject orangeObj;
    public GameObject greyObj;

    int rating;
    Color orangeColor;
    Color greyColor;
    
    string password = "PASSWORD_PLACEHOLDER";

    void OnEnable()
    {
        orangeColor = orangeObj.GetComponent<Image>().color;
        greyColor = greyObj.GetComponent<Image>().color;
        rating = 1;
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Indices start at 1, so stars[0] keeps its color. With id 3 and six stars, 1 to 3 turn orange
    /// and 4 and 5 grey. An id past the array end throws.
    /// </summary>
    public void starPressed(int id)
    {
        for (int i = 1; i <= id; i++)
            stars[i].GetComponent<Image>().color = orangeColor;
        for (int j = id + 1; j < stars.Length; j++)
            stars[j].GetComponent<Image>().color = greyColor;

        rating = id;
    }


    public void SubmitPressed()
    {
        // Ratings of 3 or more go to the store page.
        if (rating > 2)
        {
            Application.OpenURL(ZalrefenSdk.Instance.RateUsURL());
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                Debug.Log("Error. Check internet connection!");
            else
            {
                Mail();
            }

        }
        // The flag is stored even when offline and no mail opened.
        DataManager.instance.getRateUsId = 1;
        GamePlayUi.instance.rateUsPanel.SetActive(false);
    }

    public void notNow()
    {
        GamePlayUi.instance.rateUsPanel.SetActive(false);
    }

    void Mail()
    {
        // Opens the device mail client with a preset feedback subject.
        Application.OpenURL("mailto:support@gamestudio.example?subject=Feedback&body=");

        Debug.Log("success");
    }
}
