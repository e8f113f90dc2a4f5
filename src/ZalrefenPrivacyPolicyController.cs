/*
 * Shows the privacy-policy screen until the player agrees, storing that agreement in PlayerPrefs
 * so later launches go straight to the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZalrefenPrivacyPolicyController : MonoBehaviour {

	const string PrivacyPolicyLink = "http://games.example/privacy-policy.html";

	public void Start()
	{
		// Only the key's presence is checked, not its value.
		if(!PlayerPrefs.HasKey("PolicyAgreed"))
		{
			gameObject.SetActive (true);
		}
		else
		{

			Application.LoadLevel ("GamePlay");
			gameObject.SetActive (false);
		}
	}
	public void OnClickQuitButton()
	{
		Application.Quit();
	}
	public void OnClickContinueButton()
	{
		PlayerPrefs.SetInt("PolicyAgreed", 1);
		Application.LoadLevel ("GamePlay");


	}
	public void OnClickPrivayButton()
	{
		Application.OpenURL (PrivacyPolicyLink);
	}
}
