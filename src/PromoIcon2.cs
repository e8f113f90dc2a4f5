/*
 * Icon-sized cross-promotion: downloads a platform-specific XML list, advances its own static
 * rotation counter to pick the next game, and shows that game's thumbnail through this object's
 * CanvasGroup. Start hides the icon and fetches the list, ProcessGamesCount sets the rotation
 * length, and ProcessGames picks an entry and starts setThumb, which reveals the icon only after
 * the image downloads. Following the link runs Start again, so the next game replaces the current
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Linq;

public class PromoIcon2 : MonoBehaviour {

	/// <summary>
	/// Separate from CrossPromo.pickGame, so the icon and the interstitial rotate independently.
	/// </summary>
	public static double pickGame = 0;

	int id;
	string promoText;
	string thumbURL;
	string link;
	public RawImage promoImage;
	
	public string crossPromoXMLUrlIOS = "http://games.example/HyperCasual/hc_android_icon1.xml";
	public string crossPromoXMLUrlWeb = "http://games.example/HyperCasual/hc_android_icon1.xml";
	public string crossPromoXMLUrlAndroid = "http://games.example/HyperCasual/hc_android_icon1.xml";

	private int countAds = 3;

	IEnumerator Start() {
		// Hidden while the list and image load; only setThumb makes it visible again.
		GetComponent<CanvasGroup > ().alpha = 0;

		WWW www;

		if (Application.platform == RuntimePlatform.Android) {
			www = new WWW (crossPromoXMLUrlAndroid);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			www = new WWW (crossPromoXMLUrlIOS);
		} else {
			www = new WWW (crossPromoXMLUrlWeb);
		}

		yield return www;

		if (www.error == null) {
			XmlDocument Xmldoc = new XmlDocument ();
			Xmldoc.XmlResolver = null;
			Xmldoc.LoadXml (www.text);

			try {
				ProcessGamesCount(Xmldoc.SelectNodes ("games/count"));
			}
			catch (System.Exception e){
				Debug.Log (e, this);
			}
			try{
				ProcessGames (Xmldoc.SelectNodes ("games/game"));
			}
			catch (System.Exception e){
				Debug.Log (e, this);
			}
				
		} else 
			Debug.Log("Zalrefen icon ERROR: " + www.error);


	}

	void ProcessGamesCount(XmlNodeList nodes){
		
		try {
			foreach (XmlNode node in nodes) {
				countAds = System.Convert.ToInt16 ((node.Attributes.GetNamedItem ("id").Value));

			} 
		}
		catch (System.Exception e){
			Debug.Log (e, this);
		}
	}

	void ProcessGames(XmlNodeList nodes) {
		
		// Cycles through 1 to countAds; with countAds 3 the fourth call returns to 1.
		if (pickGame < countAds) {
			pickGame++;
		} else {
			pickGame = 1;
		}

		foreach (XmlNode node in nodes) {

			if (pickGame == (System.Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value))) {

				try {
					link = node.SelectSingleNode ("Link").InnerText;
				}
				catch(System.Exception e){
					Debug.Log (e, this);
				}
				// An entry pointing at this app is skipped by restarting, which moves on to the
				// next id.
				if (link.Contains(Application.identifier)) {
					Debug.Log ("zalrefen icon name matched");
					//redo search
					StartCoroutine(Start());
					return;
				}
				else {
					try {
						promoText = node.SelectSingleNode ("promoText").InnerText;
					}
					catch(System.Exception e){
						Debug.Log (e, this);
					}

					try{
						thumbURL = node.SelectSingleNode ("thumbURL").InnerText;
					}

					catch(System.Exception e){
						Debug.Log(e, this);
						Debug.Log("Thumb URL not found, may cause crash we break code");

						return;
					}
	
					StartCoroutine("setThumb");
				}
			}
		}
	}

	IEnumerator setThumb(){

		WWW www = new WWW (thumbURL);
		yield return www;
		// On a failed download the icon stays hidden.
		if (www.error == null) {
			promoImage.texture = www.texture;
			GetComponent<CanvasGroup > ().alpha = 1;
		}
	}
	public void goPromoGame(){
		Application.OpenURL (link);
		// Restarting hides the icon and fetches the next game.
		StartCoroutine(Start());
	}
}
