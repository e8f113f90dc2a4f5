/*
 * On enable, shows a character's lance and horse and registers the lance as the right attack point
 * of its motor. For the player that motor is playerMotor; for an enemy it is the eMotor reached
 * through the lance's enemyWeaponAttack. On disable only the player version hides them again,
 * skipping any that were destroyed.
 */
using UnityEngine;

public class characterWeaponActive : MonoBehaviour {

    public GameObject characterLance;
    public GameObject horse;
    playerMotor pMotor;
    public bool isEnemy;


    private void OnEnable()
    {
        if (!isEnemy)
        {
            // The motor is fetched on every enable, so GameManager.Player must already exist by
            // then.
            pMotor = GameManager.instance.Player.GetComponent<playerMotor>();
        }

        characterLance.SetActive(true);
        horse.SetActive(true);

        if (!isEnemy)
        {
            pMotor.lanceInsPoint_Right = characterLance;
        }
        else
        {
            characterLance.GetComponent<enemyWeaponAttack>().eMotor.lanceInsPoint_Right = characterLance;
        }

        
    }

    private void OnDisable()
    {
        if (!isEnemy)
        {
            if (characterLance != null)
            {
                characterLance.SetActive(false);
            }
            if (horse != null)
            {
                horse.SetActive(false);
            }
        }


        
    }

}
