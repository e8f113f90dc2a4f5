/*
 * Types a message into a Text component one character at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ZalrefenAutoType : MonoBehaviour {

	string message;

	public float letterPause = 0.2f;

	public void typeText(Text txt, string messg)
	{
		message = messg;
		txt.text = string.Empty;
		// Stopping earlier coroutines keeps a previous message from mixing into the new one.
		StopAllCoroutines ();
		StartCoroutine (TypeText (txt));
	}

	IEnumerator TypeText(Text txt){
		foreach (char letter in message) {
			txt.text += letter;

			// Each letter waits one frame plus letterPause seconds, so 0.2 gives slightly over 0.2
			// s per character.
			yield return 0;
			yield return new WaitForSeconds (letterPause);
		}
	}
}
