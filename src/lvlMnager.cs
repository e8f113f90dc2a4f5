/*
 * Decides how many enemies a level has and sizes the level slider from it; other classes read
 * MaxEnemies through the static instance.
 */
using UnityEngine;

public class lvlMnager : MonoBehaviour {
    public static lvlMnager instance;
    internal int MaxEnemies;

    internal float sliderTransition;
    private float maxSliderTransition;

    private void Awake () {

        instance = this;

    }

    /// <summary>
    /// sliderMeter runs after setLvlSliderMaxVal and overwrites its value, so the slider ends sized
    /// by distance.
    /// </summary>
    private void Start () {

        assignMaxEnemies ();
        setLvlSliderMaxVal ();
        maxSliderTransition = 1;
        sliderTransition = maxSliderTransition;
        sliderMeter ();
    }
    /// <summary>
    /// Max value is HurdleDistance times MaxEnemies plus HurdleDistance less 130, e.g. 200 and 3
    /// give 670.
    /// </summary>
    private void sliderMeter () {
        GamePlayUi.instance.lvlSlider.maxValue = oneSideHurdleSpawner.instance.HurdleDistance * MaxEnemies + (oneSideHurdleSpawner.instance.HurdleDistance - 130);
    }
    /// <summary>
    /// Level 1 uses the stored count; later levels add 7 percent rounded up, e.g. 3 gives 3 +
    /// ceil(0.21) = 4.
    /// </summary>
    private void assignMaxEnemies () {
        if (DataManager.instance.getLevelNo == 1)
        {
            MaxEnemies = DataManager.instance.getMaxEnemies;
        }
        else
        {
            MaxEnemies = (DataManager.instance.getMaxEnemies + Mathf.CeilToInt ((DataManager.instance.getMaxEnemies * 7) / 100f));
        }
    }

    void Update()
    {

    }

    public void incSliderVal () {
        GamePlayUi.instance.lvlSlider.value++;
    }
    private void setLvlSliderMaxVal () {
        GamePlayUi.instance.lvlSlider.maxValue = MaxEnemies;
    }

}
