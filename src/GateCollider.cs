/*
 * Completes the level when a living player enters this trigger, setting the flag before showing
 * the UI.
 */
using UnityEngine;

public class GateCollider : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("Player") && !GameManager.instance.isPlayerDead) {
			GameManager.instance.isLevelComplete = true;	
			GamePlayUi.instance.levelComplete ();
		}
	}
}
