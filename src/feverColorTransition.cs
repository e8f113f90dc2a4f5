/*
 * Pulses a Text's color from white to its own color and back in an endless loop, each half taking
 * animTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class feverColorTransition : MonoBehaviour {

    public float animTime = 0.1f;
    Text text;
    float transition;
    Color orange;

    void OnEnable ()
    {
        text = GetComponent<Text>();
        // The far end of the pulse is whatever color the text has at the moment of enabling.
        orange = text.color;        
	}

    void Update()
    {
        // transition runs from 0 to 1 for the first half and from 1 to 2 for the second, then
        // wraps to 0; with animTime 0.1 a full cycle takes about 0.2 s.
        if (transition < 1)
        {
            colorChangeToYellow(transition);
            transition += Time.deltaTime * 1 / animTime;
        }

        else if (transition >= 1 && transition < 2)
        {
            colorChangeToWhite(transition - 1);
            transition += Time.deltaTime * 1 / animTime;
        }

        else if (transition >= 2)
        {
            transition = 0;
        }
        
    }


    void colorChangeToYellow(float t)
    {
        text.color = Color.Lerp(Color.white, orange, t);
    }

    void colorChangeToWhite(float t)
    {
        text.color = Color.Lerp(orange, Color.white, t);
    }
}
