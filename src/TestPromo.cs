/*
 * Test buttons that find the scene's CrossPromo and ask it to show the current promo or fetch the
 * next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPromo : MonoBehaviour {
    

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void btnZalrefenShowAds(){
        FindObjectOfType<CrossPromo>().showZalrefenAds();



    }
	public void btnZalrefenRequestAds(){
        FindObjectOfType<CrossPromo>().requestZalrefenAds();
    }
}
