/*
 * A player variant carrying a left and a right lance. twoSidesAttack chooses the side from the
 * static right_Attack flag, which attackSet writes. Movement matches playerMotor: forward along z
 * with x and y pinned. Death detaches the rider and whichever lance is active, slows the horse to
 * 5 and switches the camera to Follow_Camera.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class playerMotorTwoSided : MonoBehaviour
{
    /// <summary>
    /// Being static, the flag is shared by every instance. True selects the right lance and false
    /// the left.
    /// </summary>
    public static bool right_Attack = false;

    public float Speed = 10f;
    public GameObject lanceInsPoint_Right;
    public GameObject lanceInsPoint_Left;
    Animator pAnimator;
    Vector3 positionVector;

    int count = 0;

    Transform startPos;
    Transform endPos;

    bool rightFlag = false;

    Transform rider;

    float transition;

    GameObject mainCam;

    string attack_Right = "RightAttack";
    string attack_Left = "LeftAttack";

    float holdPlayerTransition;


    Animator horseAnim;

    float horseAnimMul;

    float attackMul;

    // Start is called before the first frame update
    void Start()
    {
        // The right lance's first child must carry the ParticleSystem that attackParticle plays.
        GameManager.instance.weaponEmitRight = lanceInsPoint_Right.transform.GetChild(0).GetComponent<ParticleSystem>();
        mainCam = Camera.main.gameObject;
        startPos = lanceInsPoint_Right.transform;
        endPos = lanceInsPoint_Right.transform;
        horseAnim = GetComponent<Animator>();
        // The rider animator sits on the first child of this object.
        pAnimator = transform.GetChild(0).GetComponent<Animator>();
        positionVector = transform.position;

        playerSpeed();

        // This replaces the DataManager speed just read, so Start always computes the tier for 60,
        // giving HorseRun 1.8 and AttackMul 1.7.
        Speed = 60f;

        horseAnimSpeed();

        // horseAnimSpeed here only sets fields, so Start pushes the values to the animators
        // itself.
        horseAnim.SetFloat("HorseRun", horseAnimMul);
        pAnimator.SetFloat("AttackMul", attackMul);

    }

    void playerSpeed()
    {
        Speed = DataManager.instance.getPlayerSpeed;
    }

    /// <summary>
    /// Particles play only while the right lance is shown.
    /// </summary>
    public void attackParticle()
    {
        if (lanceInsPoint_Right.activeSelf)
            GameManager.instance.weaponEmitRight.Play();
    }

    public void attackSet(bool flag)
    {
        right_Attack = flag;
    }
    /// <summary>
    /// Example: Speed 85 gives 2 and 1.9. Below 20 no branch matches and the fields keep their
    /// previous values, which are 0 on the first call.
    /// </summary>
    void horseAnimSpeed()
    {
        
        if (Speed >=20f && Speed < 30f)
        {
            horseAnimMul = 1.4f;
            attackMul = 1.3f;
        }
        
        else if (Speed >= 30f && Speed < 40f)
        {
            horseAnimMul = 1.5f;
            attackMul = 1.4f;
        }
        
        else if (Speed >= 40f && Speed < 50f)
        {
            horseAnimMul = 1.6f;
            attackMul = 1.5f;
        }
        
        else if (Speed >= 50f && Speed < 60f)
        {
            horseAnimMul = 1.7f;
            attackMul = 1.6f;
        }
        
        else if (Speed >= 60f && Speed < 70f)
        {
            horseAnimMul = 1.8f;
            attackMul = 1.7f;
        }
        
        else if (Speed >= 70f && Speed <80f)
        {
            horseAnimMul = 1.9f;
            attackMul = 1.8f;
        }
       
        else if (Speed >= 80f && Speed <90f)
        {
            horseAnimMul = 2f;
            attackMul = 1.9f;
        }
        
        else if (Speed >= 90f && Speed < 100f)
        {
            horseAnimMul = 2.1f;
            attackMul = 2f;
        }
        
        else if (Speed >= 100f)
        {
            horseAnimMul = 2.2f;
            attackMul = 2f;
        }
    }

    void FixedUpdate()
    {
        playerMove();
    }

    void Update()
    {
    }

    public void setFlagTrue()
    {
        rightFlag = false;
        Debug.Log("true\t" + transition);
    }
    public void setFlagFalse()
    {
        rightFlag = false;
        transition = 0f;

        // A fixed local rotation for the right lance, in Euler degrees.
        lanceInsPoint_Right.transform.localRotation = Quaternion.Euler(18.427f, 109.021f, -103.898f);
    }
    /// <summary>
    /// Same movement as playerMotor: translate along local z, then restore the starting x and y.
    /// </summary>
    void playerMove()
    {
        transform.Translate(0, 0, ((1 * Speed) * Time.deltaTime));
        positionVector.z = transform.position.z;
        transform.position = positionVector;
    }
    /// <summary>
    /// Ignored before the game starts. Otherwise right_Attack picks which lance swings.
    /// </summary>
    public void twoSidesAttack()
    {
        if (GameManager.instance.isGameStarted)
        {
            if (right_Attack)
                attack_RightPlay();
            else
                attack_LeftPlay();

        }
    }
    public void OneSideAttack()
    {
        if (GameManager.instance.isGameStarted)
            attack_RightPlay();
    }

    void speedInc()
    {
        var num = DataManager.instance.getLevelNo;
    }

    /// <summary>
    /// Each attack shows one lance and hides the other, which lanceUnParrenting relies on to know
    /// which one to detach.
    /// </summary>
    void attack_RightPlay()
    {
        pAnimator.SetTrigger(attack_Right);
        lanceInsPoint_Right.SetActive(true);
        lanceInsPoint_Left.SetActive(false);
    }

    /// <summary>
    /// Mirrors attack_RightPlay for the left side.
    /// </summary>
    void attack_LeftPlay()
    {
        pAnimator.SetTrigger(attack_Left);
        lanceInsPoint_Left.SetActive(true);
        lanceInsPoint_Right.SetActive(false);
    }

    public void Death()
    {
        if (!GameManager.instance.isPlayerDead)
        {
            rider = GameManager.instance.playerCharacter.transform;
            rider.parent = null;
            rider.DOJump(rider.GetChild(0).position, 1, 1, 2f);
            pAnimator.SetBool("IsDead", true);
            GameManager.instance.isPlayerDead = true;
            // A speed of 5 keeps the horse moving slowly after the rider falls.
            Speed = 5f;

            StartCoroutine(onDeath(1f));
            // The regular camera controller is disabled before Follow_Camera takes over.
            mainCam.GetComponent<CameraController>().enabled = false;
            mainCam.GetComponent<Follow_Camera>().enabled = true;

            // Runs after rider is set; the rider's children 1 and 2 are the landing points for the
            // right and left lance.
            lanceUnParrenting();
        }

    }

    void lanceUnParrenting()
    {

        // If the right lance is hidden, the left one is assumed to be active. Each lance arcs to
        // its landing child within 1 s.
        if (lanceInsPoint_Right.activeSelf)
        {
            lanceInsPoint_Right.transform.parent = null;
            lanceInsPoint_Right.transform.DOJump(rider.GetChild(1).position, 3, 1, 1f);

        }
        else
        {
            lanceInsPoint_Left.transform.parent = null;
            lanceInsPoint_Left.transform.DOJump(rider.GetChild(2).position, 3, 1, 1f);
        }

    }

    IEnumerator onDeath(float time)
    {
        yield return new WaitForSeconds(time);
        GamePlayUi.instance.gameOver();
    }
}
