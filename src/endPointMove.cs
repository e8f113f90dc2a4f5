/*
 * Moves the finish point toward negative z at the NPC speed each physics step until the player
 * dies, holding its x and y at their starting values.
 */
using UnityEngine;

public class endPointMove : MonoBehaviour {

	Vector3 positionVector;
	internal float Speed;
	void Start () {
		positionVector=transform.position;
	    Speed = DataManager.instance.getNpcSpeed;
	}

	
	void FixedUpdate () {
		EnemyMove ();
	}

	void EnemyMove()
	{
        if (!GameManager.instance.isPlayerDead)
        {
            transform.Translate(0f, 0f, 1f * -Speed * Time.deltaTime);
        }		
		positionVector.z =transform.position.z;
		transform.position = positionVector;

	}
}
