/*
 * Shows or hides this object's first two child images each time it is enabled, based on the level
 * number and the failure count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphShowCheck : MonoBehaviour {

    Image img1;
    Image img2;

	void OnEnable ()
    {
        img1 = transform.GetChild(0).GetComponent<Image>();
        img2 = transform.GetChild(1).GetComponent<Image>();
        check();
    }

    void check()
    {
        int lvlNo = DataManager.instance.getLevelNo;

        // Levels 1 and 2 always show both images. On other levels they show only after two or more
        // failures, until graphShowCounter reaches 3 (counted on every level); otherwise both are
        // hidden.
        if (lvlNo == 1 || lvlNo == 2)
        {
            img1.enabled = true;
            img2.enabled = true;
        }

        if (DataManager.instance.getFailCounter >= 2 && GameManager.instance.graphShowCounter < 3)
        {
            img1.enabled = true;
            img2.enabled = true;
            GameManager.instance.graphShowCounter++;
        }
        else if (lvlNo != 1 && lvlNo != 2)
        {
            img1.enabled = false;
            img2.enabled = false;
            print(img2.enabled);
        }
    }
}
