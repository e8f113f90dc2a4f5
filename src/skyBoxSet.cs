/*
 * At Start, picks the render skybox from four materials by level number mod 6: remainders 1 and 0
 * use the first, 2 and 3 the second, 4 the third and 5 the fourth. Level 9, for example, gives 3
 * and uses the second.
 */
using UnityEngine;

public class skyBoxSet : MonoBehaviour {

    public Material[] skyBoxMaterials;

	void Start () {
        setSkyBox();
	}

    void setSkyBox()
    {
        int current = DataManager.instance.getLevelNo;


        if (current % 6 == 1 || current % 6 == 0)
        {
            RenderSettings.skybox = skyBoxMaterials[0];
        }

        if (current % 6 == 2 || current % 6 == 3)
        {
            RenderSettings.skybox = skyBoxMaterials[1];
        }

        if (current % 6 == 4)
        {
            RenderSettings.skybox = skyBoxMaterials[2];
        }

        if (current % 6 == 5)
        {
            RenderSettings.skybox = skyBoxMaterials[3];
        }
    }
	

	void Update () {
		
	}
}
