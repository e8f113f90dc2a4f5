/*
 * AttackDisable turns off the box collider on the player's registered lance attack point.
 */
using UnityEngine;

public class playerAttackActive : MonoBehaviour {

	public void AttackDisable()
	{
		GameManager.instance.Player.GetComponent<playerMotor>().lanceInsPoint_Right.GetComponent<BoxCollider>().enabled=false;
	}
}
