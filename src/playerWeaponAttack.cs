/*
 * Handles the lance's collisions. On an NPC body it ragdolls the enemy, knocks it back, shows
 * rating text based on the graph fill and calls the enemy's Death. Further NPC hits are then
 * blocked for 0.2 s. On a PigBox it spawns effects, hides the box and adds 20 points, with no
 * block and no death check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playerWeaponAttack : MonoBehaviour
{
    /// <summary>
    /// Set for 0.2 s after an NPC hit, so a second NPC_BODY contact in that window is ignored.
    /// </summary>
    bool hitBlocked = false;
    int mask;

    GameObject lastHitBody;
    private void Start()
    {
        mask = LayerMask.GetMask("ColliderLayer", "ColliderInactiveLayer");
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("NPC_BODY"))
        {
            if (!GameManager.instance.isPlayerDead && !hitBlocked )
            {
                // isPerfect is cleared first, and perfectText sets it again only when the fill is
                // above 0.75.
                GameManager.instance.isPerfect = false;
                // Hit particles spawn at the first contact point.
                ContactPoint contactPoint = other.contacts[0];
                Instantiate(GameManager.instance.hitParticle, contactPoint.point, Quaternion.identity);

                lastHitBody = other.gameObject;
    
                // Unparenting the enemy character and turning off its animator hands the pose over
                // to physics.
                other.gameObject.GetComponent<ragdolHit>().eMotor.humanCharacter.transform.parent = null;
                other.gameObject.GetComponent<ragdolHit>().eMotor.eAnimator.enabled = false;
               
                // Every rigidbody listed by bodyAssignning on an ancestor becomes dynamic, and
                // only the struck part gets the impulses below.
                Rigidbody[] rigids = other.gameObject.GetComponentInParent<bodyAssignning>().rigidBodys;
                Rigidbody rig = other.gameObject.GetComponent<Rigidbody>();

                foreach (var item in rigids)
                {
                    item.isKinematic = false;
                    item.useGravity = true;
                }
                
                // Impulses of 450 backward and 100 to the left, along the detached character's own
                // axes.
                rig.AddForce( other.gameObject.GetComponent<ragdolHit>().eMotor.humanCharacter.transform.forward * -450f  ,ForceMode.Impulse);
               rig.AddForce( other.gameObject.GetComponent<ragdolHit>().eMotor.humanCharacter.transform.right * -100f  ,ForceMode.Impulse);
               
                perfectText();
               
                other.gameObject.GetComponent<ragdolHit>().eMotor.Death();
                // The hit is blocked before the timer starts, and unblockHits clears the flag
                // after 0.2 s.
                hitBlocked = true;
                StartCoroutine(unblockHits(0.2f));
            }    
        }
        
        
        else if (other.gameObject.CompareTag("PigBox"))
        {
            ContactPoint contactPoint = other.contacts[0];
            Instantiate(GameManager.instance.pigHitParticle, contactPoint.point, Quaternion.identity);
            other.gameObject.SetActive(false);
            
            Instantiate(GameManager.instance.destterctedBox, contactPoint.point, Quaternion.identity);
            
            // Each box adds 20 to the score through GamePlayUi.
            GamePlayUi.instance.setScore(20 , true);
        }
    }

    /// <summary>
    /// Skipped during fever. A fill above 0.75 gives OUTSTANDING and sets isPerfect, above 0.55 a
    /// random praise, and above 0.3 GOOD. Fills of 0.3 or less, or exactly 0.55 or 0.75, match no
    /// branch and show nothing. For example, 0.6 gives random praise.
    /// </summary>
    void perfectText()
    {
        if (!GameManager.instance.isFever)
        {
            var fill = GameManager.instance.graphFillImg.fillAmount;

            if (fill > 0.75f)
            {
                GameManager.instance.isPerfect = true;
                GamePlayUi.instance.perfectTxt.gameObject.SetActive(true);
                GamePlayUi.instance.perfectTxt.gameObject.GetComponent<Animation>().Play();
                GamePlayUi.instance.perfectTxt.text = "OUTSTANDING";
            }

            else if (fill > 0.55f && fill < 0.75f)
            {
                GamePlayUi.instance.perfectTxt.gameObject.SetActive(true);
                GamePlayUi.instance.perfectTxt.gameObject.GetComponent<Animation>().Play();
                // The integer Range excludes 4, so praiseIndex is 0 to 3.
                var praiseIndex = UnityEngine.Random.Range(0, 4);

                // Every index from 0 to 3 overwrites this default.
                string praise = "BRAVO";
                if (praiseIndex == 0)
                    praise = "EXCELLENT";
                else if (praiseIndex == 1)
                    praise = "BRAVO";
                else if (praiseIndex == 2)
                    praise = "FANTASTIC";
                else if (praiseIndex == 3)
                    praise = "FABULOUS";
               
                GamePlayUi.instance.perfectTxt.text = praise;
            }

            else if(fill > 0.3f && fill < 0.55f)
            {
                GamePlayUi.instance.perfectTxt.gameObject.SetActive(true);
                GamePlayUi.instance.perfectTxt.gameObject.GetComponent<Animation>().Play();
                GamePlayUi.instance.perfectTxt.text = "GOOD";
            }
        }
    }
    
    void Update()
    {
        
    }

    IEnumerator unblockHits(float time)
    {
        yield return new WaitForSeconds(time);
        hitBlocked = false;
    }
}
