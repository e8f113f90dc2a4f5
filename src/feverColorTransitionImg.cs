/*
 * Pulses a UI Image between white and the colour it had when enabled. transition runs from 0 to 1
 * fading white into that colour, then 1 to 2 fading back, then resets. Each half takes animTime
 * seconds, 0.1 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class feverColorTransitionImg : MonoBehaviour
{
    Image img;
    public float animTime = 0.1f;
    float transition;

    Color transitionColor;
    void OnEnable()
    {
        img = GetComponent<Image>();
        // The colour is captured on every enable and transition is not reset, so enabling
        // mid-pulse resumes the cycle toward whatever colour was showing then.
        transitionColor = img.color;
    }
    // Update is called once per frame
    void Update()
    {
        if (transition < 1f)
        {
            colorChangeToYellow(transition);
            transition += Time.deltaTime * 1 / animTime;

        }
        else if (transition >= 1f && transition < 2)
        {
            colorChangeToWhite(transition - 1);
            transition += Time.deltaTime * 1 / animTime;
        }
        else if (transition >= 2)
        {
            // Resetting to 0 leaves one frame with no colour change at the end of each cycle.
            transition = 0;
        }
    }
    void colorChangeToYellow(float t)
    {
        img.color = Color.Lerp(Color.white, transitionColor, t);
    }

    void colorChangeToWhite(float t)
    {
        img.color = Color.Lerp(transitionColor, Color.white, t);
    }
}
