/*
 * Fetches a platform-specific XML list of games, picks the next entry in a rotation shared by all
 * instances through the static pickGame, and shows that game's text and thumbnail on a canvas
 * raised above every other canvas. Start downloads and parses the list, ProcessGamesCount sets how
 * many ids rotate, and ProcessGames selects one and launches setThumb, which stores the image
 * request in the www field. showZalrefenAds displays only after a response has been parsed and
 * that image request has finished. Closing or following the promo hides the canvas and runs Start
 * again to queue the next game.
 */
using UnityEngine;
using UnityEngine.UI;
using Fabric.Answers;
using Fabric.Crashlytics;
using System.Collections;
using System.Xml;

public class CrossPromo : MonoBehaviour {

	/// <summary>
	/// Shared by every instance; ProcessGames advances it before each lookup, so it holds the id of
	/// the game chosen last, from 1 to countAds.
	/// </summary>
	public static double pickGame = 0;

	int id;
	string promoText;
	string thumbURL;
	string link;
	/// <summary>
	/// Image request started by setThumb and read by showZalrefenAds; Start uses its own local
	/// request, so this stays null until a game has been chosen.
	/// </summary>
	WWW www;

	Canvas thisCanv;
    public Text txtTitle;
	public RawImage imgPromo512;

	bool wasPaused;

	/// <summary>
	/// Set once an XML response has been parsed; showZalrefenAds returns early until then.
	/// </summary>
	bool network;

	[Header("Zalrefen Cross Promo v1.6")]
	public string crossPromoXMLUrlIOS = "http://games.example/solviviaads/ss_android_interstitial.xml";
	public string crossPromoXMLUrlWeb = "http://games.example/solviviaads/ss_android_interstitial.xml";
	public string crossPromoXMLUrlAndroid = "http://games.example/solviviaads/ss_android_interstitial.xml";

	/// <summary>
	/// Number of ids in the rotation, kept at 3 unless the list supplies a games/count value.
	/// </summary>
	private int countAds = 3;

	IEnumerator Start() {
		thisCanv = gameObject.transform.parent.GetComponent<Canvas> ();

		try {
			
			if(!txtTitle)
				txtTitle = GameObject.Find("_t8t_title").GetComponent<Text>();
			if(!imgPromo512)
				imgPromo512 = GameObject.Find("_promo512").GetComponent<RawImage>();
		}
		catch(System.Exception e){
			Debug.Log (e, this);
		}

		Canvas[] canvases = FindObjectsOfType<Canvas>();

		// Raises this canvas to one above the highest other sorting order so the promo draws over
		// everything; e.g. other canvases at 0 and 5 leave it at 6.
		foreach (Canvas canvas in canvases) {
			
			if(canvas != thisCanv && thisCanv.sortingOrder <= canvas.sortingOrder)
				thisCanv.sortingOrder = canvas.sortingOrder + 1;
		}

		thisCanv.enabled = false;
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
			// With no resolver, the parsed document fetches no external DTDs or entities.
			Xmldoc.XmlResolver = null;
			Xmldoc.LoadXml (www.text);

			// The count is read first because ProcessGames wraps pickGame against it.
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

			network = true;
        }
		else 
			Debug.Log("Zalrefen Interstitial ERROR: " + www.error);


	}

	void ProcessGamesCount(XmlNodeList nodes){

		try {
			foreach (XmlNode node in nodes) {
				// If there are several count nodes the last one wins; a missing attribute or a
				// non-number is logged and the previous value is kept.
				countAds = System.Convert.ToInt16 ((node.Attributes.GetNamedItem ("id").Value));

			} 
		}
		catch (System.Exception e){
			Debug.Log (e, this);
		}
	}

	void ProcessGames(XmlNodeList nodes) {
		//if no more games from the list, start over
		if (pickGame < countAds) {
			//if there are more games in the list, move on to the next one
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

				// An entry that links to this app itself is skipped by running Start again, which
				// advances pickGame to the next id.
				if (link.Contains(Application.identifier)) {
					Debug.Log ("name matched intersitial");
					//redo search
					requestZalrefenAds();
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

						// Without a thumbnail URL no image request is started for this entry.
						return;
					}

					StartCoroutine("setThumb");
				}
			}
		}
	}
	IEnumerator setThumb(){


		www = new WWW (thumbURL);

        txtTitle.text = promoText.ToString();

		yield return www;
	}
	public void requestZalrefenAds(){	
		StartCoroutine (Start ());
	}
	public void showZalrefenAds(){
		if (!network)
			return;
		
		// Nothing is shown until setThumb's download has finished.
		if (www == null || !www.isDone) {
			Debug.Log ("Zalrefen Int: no ads available");
			return;
		}

		thisCanv.enabled = true;

		imgPromo512.texture = www.texture;
		GetComponent<CanvasGroup > ().alpha = 1;

	}
	public void goPromoGame(){
		Application.OpenURL (link);
		closePromoGame ();
	}
	public void closePromoGame(){
		GetComponent<CanvasGroup > ().alpha = 0;
		thisCanv.enabled = false;

		// Closing at once queues the next game in the rotation.
		requestZalrefenAds();
	}

}
