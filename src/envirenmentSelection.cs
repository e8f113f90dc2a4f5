/*
 * On enable, activates one of six environments by level number, repeating every six levels.
 */
using UnityEngine;

public class envirenmentSelection : MonoBehaviour {

    public GameObject[] envs;


    void OnEnable () {
        pathActive();
	}

    void pathActive()
    {
        // The level mod 6 picks the entry: remainders 1 to 5 map to envs[0] to envs[4] and 0 maps
        // to envs[5], so level 7 uses envs[0] and level 12 uses envs[5]. envs needs six entries,
        // and this method never deactivates any of them.
        if (DataManager.instance.getLevelNo % 6 == 1)
        {
            envs[0].SetActive(true);
        }
        else if (DataManager.instance.getLevelNo % 6 == 2)
        {
            envs[1].SetActive(true);
        }
        else if (DataManager.instance.getLevelNo % 6 == 3)
        {
            envs[2].SetActive(true);
        }
        else if (DataManager.instance.getLevelNo % 6 == 4)
        {
            envs[3].SetActive(true);
        }
        else if (DataManager.instance.getLevelNo % 6 == 5)
        {
            envs[4].SetActive(true);
        }
        else if (DataManager.instance.getLevelNo % 6 == 0)
        {
            envs[5].SetActive(true);
        }
    }
}
