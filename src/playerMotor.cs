/*
 * Drives the player horse and rider. In each physics step it moves forward along z at Speed while
 * keeping x and y at the start position. A speed tier sets the animator multipliers and the hurdle
 * spacing. An attack swings the right lance, and Death detaches rider and lance and leads to game
 * over. inic must run before playerSpeed or horseAnimSpeed, because it caches the animators they
 * use.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class playerMotor : MonoBehaviour
{
    public float Speed = 10f;
    /// <summary>
    /// Animator trigger fired by attack_RightPlay.
    /// </summary>
    string attack_Right = "RightAttack";

    public GameObject playerCharacter;
    public GameObject attackGraph;
    
    /// <summary>
    /// Being internal, Unity does not serialize it, so code must assign it before Start calls inic,
    /// which reads its parent and first child.
    /// </summary>
    internal GameObject lanceInsPoint_Right;

    /// <summary>
    /// The speed read from DataManager in playerSpeed.
    /// </summary>
    internal float initialSpeed;
    internal Animator pAnimator;
    /// <summary>
    /// Holds the starting x and y, which playerMove writes back each step so only z changes.
    /// </summary>
    Vector3 positionVector;
    Transform rider;
    GameObject mainCam;
    Animator horseAnim;
    float horseAnimMul;
    float attackMul;
    float addRate;
     /// <summary>
     /// Local pose of the character and lance relative to their parents, captured by inic.
     /// </summary>
     internal Transform characterParent ;
   internal Vector3 characterInitialPos ;
 
  internal  Transform lanceParent;
  internal  Vector3 lanceIniPos ;
   internal Quaternion lanceIniRot ;
    // Start is called before the first frame update
    void Start()
    {
        inic();
    }

   /// <summary>
   /// Caches the starting local poses, the lance's first-child ParticleSystem, both animators and
   /// the start position. It resets the camera to its parent's origin and sets Speed to 10, which
   /// playerSpeed later replaces.
   /// </summary>
   public void inic()
    {
         characterParent = playerCharacter.transform.parent;
         characterInitialPos = playerCharacter.transform.localPosition;

         lanceParent = lanceInsPoint_Right.transform.parent;
         lanceIniPos = lanceInsPoint_Right.transform.localPosition;
         lanceIniRot = lanceInsPoint_Right.transform.localRotation;



        GameManager.instance.weaponEmitRight = lanceInsPoint_Right.transform.GetChild(0).GetComponent<ParticleSystem>();
        mainCam = Camera.main.gameObject;
        mainCam.transform.localPosition = Vector3.zero;
        horseAnim = GetComponent<Animator>();
        pAnimator = playerCharacter.GetComponent<Animator>();
        positionVector = transform.position;
        Speed = 10f;
    }

    /// <summary>
    /// Takes the speed from DataManager, keeps a copy in initialSpeed and recomputes the tier
    /// values.
    /// </summary>
    public void playerSpeed()
    {
        Speed = DataManager.instance.getPlayerSpeed;
        initialSpeed = Speed;
        
        horseAnimSpeed();
    }


    /// <summary>
    /// Picks a tier from Speed. For example, Speed 65 falls in 60 to 70, which gives HurdleDistance
    /// 230, HorseRun 2.1 and AttackMul 1.7. Any speed below 20, negatives included, gets the first
    /// tier.
    /// </summary>
    public void horseAnimSpeed()
    {
        // Below 30, HurdleDistance is left at whatever value the spawner already holds.
        if (Speed < 20f)
        {
            horseAnimMul = 1.1f;
            attackMul = 1.5f;
          
        }
        
        else if (Speed >=20f && Speed < 30f)
        {
            horseAnimMul = 1.6f;
            attackMul = 1.3f;
        }
        
        else if (Speed >= 30f && Speed < 40f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 200f;
            horseAnimMul = 1.7f;
            attackMul = 1.4f;
          
        }
        
        else if (Speed >= 40f && Speed < 50f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 210f;
            horseAnimMul = 1.8f;
            attackMul = 1.5f;
         
        }
        
        else if (Speed >= 50f && Speed < 60f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 220f;
            horseAnimMul = 1.95f;
            attackMul = 1.6f;
          
        }
        
        else if (Speed >= 60f && Speed < 70f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 230f;
            horseAnimMul = 2.1f;
            attackMul = 1.7f;
          
        }
        
        else if (Speed >= 70f && Speed < 80f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 240f;
            horseAnimMul = 2.2f;
            attackMul = 1.8f;
           
        }
       
        else if (Speed >= 80f && Speed < 90f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 250f;
            horseAnimMul = 2.4f;
            attackMul = 1.9f;
           
        }
        
        else if (Speed >= 90f && Speed < 100f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 260f;
            horseAnimMul = 2.5f;
            attackMul = 2f;
          
        }
        
        else if (Speed >= 100f && Speed < 120f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 280f;
            horseAnimMul = 2.6f;
            attackMul = 2.1f;
           
        }
        
        else if (Speed >= 120f && Speed < 150f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 310f;
            horseAnimMul = 2.8f;
            attackMul = 2.2f;
         
        }
        
        else if (Speed >= 150f && Speed < 175f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 335f;
            horseAnimMul = 3f;
            attackMul = 2.3f;

        }
        
        else if (Speed >= 175f && Speed < 200f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 360f;
            horseAnimMul = 3.3f;
            attackMul = 2.4f;
        }
        
        else if (Speed >= 200f)
        {
            oneSideHurdleSpawner.instance.HurdleDistance = 390f;
            horseAnimMul = 3.6f;
            attackMul = 2.5f;
        }

        // Both animators receive the chosen multipliers, so pAnimator and horseAnim must be cached
        // before this runs.
        horseAnim.SetFloat("HorseRun", horseAnimMul);
        pAnimator.SetFloat("AttackMul", attackMul);
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime gives the fixed step. At Speed 60 and a 0.02 s step, the
    /// player moves 1.2 units per step.
    /// </summary>
    void FixedUpdate()
    {
        playerMove();
    }

    void Update()
    {
    }

    void playerMove()
    {
        // Translate moves along the local forward axis. Restoring x and y from positionVector
        // throws away any sideways drift from the rotation.
        transform.Translate (0, 0, ((1*Speed) * Time.deltaTime));
        positionVector.z = transform.position.z;
        transform.position = positionVector;
    }

    /// <summary>
    /// Taps before the game has started are ignored.
    /// </summary>
    public void OneSideAttack()
    {
        if(GameManager.instance.isGameStarted)    
        attack_RightPlay();
    }
    
    void speedInc()
    {
        var num = DataManager.instance.getLevelNo;
    }

    /// <summary>
    /// Tutorial stages 1 and 3 advance to 2 and 4. Time.timeScale is reset to 1 first, because
    /// WaitForSeconds uses scaled time and would never finish while the game is paused.
    /// </summary>
    private void tutCheck()
    {
        if(DataManager.instance.getGraphTut == 1)
        {
            Time.timeScale = 1f;
            StartCoroutine(setGraphTutVal(2));
            GamePlayUi.instance.tapToHit.gameObject.SetActive(false);

        }
        else if(DataManager.instance.getGraphTut == 3)
        {
            Time.timeScale = 1f;
            StartCoroutine(setGraphTutVal(4));
            GamePlayUi.instance.tapToHit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The stage is written 0.4 s later. If this object is disabled first, the coroutine stops and
    /// the stage is not written.
    /// </summary>
    IEnumerator setGraphTutVal(int val)
    {
        yield return new WaitForSeconds(0.4f);
        DataManager.instance.getGraphTut = val;

    }

    void attack_RightPlay()
    {
       // The tutorial check runs only on level 1.
       if(DataManager.instance.getLevelNo==1)
        {
            tutCheck();

        }

       // The lance collider is enabled before the attack trigger fires and the lance is shown.
       lanceInsPoint_Right.GetComponent<BoxCollider>().enabled = true;
        pAnimator.SetTrigger(attack_Right);
        lanceInsPoint_Right.SetActive(true);
    }

    public void Death()
    {
        // The isPlayerDead guard makes the death sequence run once, and vibration needs a status
        // of 1.
        if (!GameManager.instance.isPlayerDead)
        {
            if (DataManager.instance.getVibrationStatus == 1)
            {
                Vibration.Vibrate(20);
            }
            
            GameManager.instance.getNpcsPositions();
           
           // rider must be set before lanceUnParrenting, which aims at rider's child 1. The detached
           // rider no longer follows the horse and jumps to its child 0 position.
           rider = GameManager.instance.playerCharacter.transform;
           rider.parent = null;
           rider.DOJump( rider.GetChild(0).position , 1, 1, 1.5f);
           lanceUnParrenting();
            // IsDead is cleared again after 2 s by setAnimation, and game over appears after 1 s.
            pAnimator.SetBool("IsDead", true);
            GameManager.instance.isPlayerDead = true;
            
            StartCoroutine(onDeath(1f));
            StartCoroutine(setAnimation());
           
        }
       
    }

    /// <summary>
    /// Only a visible lance is detached. It arcs to rider child 1 in 0.5 s, and lanceDestroy then
    /// hands it to physics.
    /// </summary>
    void lanceUnParrenting()
    {
        if (lanceInsPoint_Right.activeSelf)
        {
            lanceInsPoint_Right.transform.parent = null;
            lanceInsPoint_Right.transform.DOJump(rider.GetChild(1).position, 3, 1, 0.5f)
           .OnComplete(lanceDestroy);
        }
        
        
    }

    void lanceDestroy()
    {
        // Making the rigidbody non-kinematic with gravity lets the lance fall once the tween ends.
        lanceInsPoint_Right.GetComponent<Rigidbody>().isKinematic = false;
        lanceInsPoint_Right.GetComponent<Rigidbody>().useGravity = true;
    }

    IEnumerator onDeath(float time)
    {
        yield return new WaitForSeconds(time);
        GamePlayUi.instance.gameOver();
    }
    
    IEnumerator setAnimation()
    {
        yield return new WaitForSeconds(2f);
        pAnimator.SetBool("IsDead", false);
    }
}
