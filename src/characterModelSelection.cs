/*
 * Holds an inspector array of character objects; Start and Update are empty.
 */
using UnityEngine;

public class characterModelSelection : MonoBehaviour {

    public GameObject[] characters;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
