/*
 * Turns a lance hit on the player's body into a player death. When the lance touches an object
 * tagged PlayerBody while its enemy is alive and fever is off, it spawns the hit particle at the
 * first contact point and calls playerMotor.Death. It then ignores hits for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyWeaponAttack : MonoBehaviour
{
    public EnemyMotor eMotor;
    bool hitBlocked;

    playerMotor pMotor;
    // Start is called before the first frame update
    void Start()
    {
        // The player is found once by the "Player" tag, so an object with that tag must exist when
        // Start runs.
        pMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<playerMotor>();
    }
    private void OnCollisionEnter(Collision other)
    {
        if (!hitBlocked && other.gameObject.CompareTag("PlayerBody") && !eMotor.isEnemyDead)
        {
            if(!GameManager.instance.isFever)
            {
                ContactPoint _contact = other.contacts[0];
           Instantiate(GameManager.instance.hitParticle, _contact.point, Quaternion.identity);
            pMotor.Death();
            // hitBlocked is set only on a real hit, so collisions during fever never start the
            // 2-second block.
            hitBlocked = true;
            StartCoroutine(unblockHits(2));
            }


        }
    }

    IEnumerator unblockHits(float time)
    {
        yield return new WaitForSeconds(time);
        hitBlocked = false;
    }
}
