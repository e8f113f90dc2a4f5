/*
 * Drives an enemy that rides on the player's left or right, chosen by isRightEnemy. Start shows
 * only the lance on that side, tells the rider's animator the side, then fixes Speed at 50 and
 * derives the animation multipliers and attack distance. FixedUpdate moves it forward with x and y
 * pinned, and triggers the side's attack when within distToAttack of the main camera. Death runs
 * once: it spawns the next object, scores, throws the rider and lance off with tweens, and writes
 * isNextRight into the static playerMotorTwoSided.right_Attack.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyMotorTwoSided : MonoBehaviour
{
    public float xPos;
    public bool isRightEnemy;
    public GameObject lanceInsPoint_Right;
    public GameObject lanceInsPoint_Left;
    public bool isEnemyDead;
    /// <summary>
    /// Copied into playerMotorTwoSided.right_Attack when this enemy dies.
    /// </summary>
    internal bool isNextRight;

    Animator eAnimator;
    Vector3 positionVector;
    GameObject player;
    GameObject mainCam;
    public float Speed = 10f;
    float camDistance;
    public float distToAttack = 55f;
    public float distToDetectEnemy = 55f;
    private string attack_Right = "RightAttack";
    private string attack_Left = "LeftAttack";
    Transform rider;
    Animator horseAnim;
    float horseAnimMul;
    float attackMul;
    private void Start()
    {
        mainCam = Camera.main.gameObject;
        player = GameManager.instance.Player;
        // The rider is taken to be the first child; Death later detaches that same child.
        eAnimator = transform.GetChild(0).GetComponent<Animator>();
        horseAnim = GetComponent<Animator>();

        // enemyCheck uses eAnimator, so it must run after eAnimator is assigned above.
        enemyCheck();
        transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
        positionVector = transform.position;
        // With Speed fixed at 50, horseAnimSpeed takes the 50–55 band: horse multiplier 1.8,
        // attack multiplier 2.4 and distToAttack 70.
        Speed = 50f;

        horseAnimSpeed();
        // This replaces the band's attack multiplier, so the animator always receives 3;
        // setDistAttack then may replace the band's distance.
        attackMul = 3f;
        setDistAttack();
        horseAnim.SetFloat("HorseRun", horseAnimMul);
        eAnimator.SetFloat("AttackMul", attackMul);
    }

    void NpcSpeed()
    {
        Speed = DataManager.instance.getNpcSpeed;
    }

    void setDistAttack()
    {
        float _playerSpeed = GameManager.instance.Player.GetComponent<playerMotor>().Speed;
        // Below a player speed of 30 no band matches, so distToAttack keeps its earlier value: 70
        // at Speed 50. A player speed of 55 gives 75.
        if (_playerSpeed >= 30 && _playerSpeed < 40)
        {
            distToAttack = 65f;
        }
        else if (_playerSpeed >= 40 && _playerSpeed < 50)
        {
            distToAttack = 70f;
        }
        else if (_playerSpeed >= 50 && _playerSpeed < 60)
        {
            distToAttack = 75f;
        }
        else if (_playerSpeed >= 60 && _playerSpeed < 70)
        {
            distToAttack = 80f;
        }
        else if (_playerSpeed >= 70 && _playerSpeed < 80)
        {
            distToAttack = 85f;
        }
        else if (_playerSpeed >= 80 && _playerSpeed <= 85)
        {
            distToAttack = 90f;
        }
        else if (_playerSpeed > 85)
        {
            distToAttack = 100f;
        }
    }

    void horseAnimSpeed()
    {
        // Below 30 nothing is set, and the 35–40 band leaves distToAttack unchanged.
        if (Speed >= 30 && Speed < 35)
        {
            horseAnimMul = 1.4f;
            attackMul = 2;
            distToAttack = 70;
        }
        else if (Speed >= 35 && Speed < 40)
        {
            horseAnimMul = 1.5f;
            attackMul = 2.1f;
        }
        else if (Speed >= 40 && Speed < 45)
        {
            horseAnimMul = 1.6f;
            attackMul = 2.2f;
            distToAttack = 70;
        }
        else if (Speed >= 45 && Speed < 50)
        {
            horseAnimMul = 1.7f;
            attackMul = 2.3f;
            distToAttack = 70;
        }
        else if (Speed >= 50 && Speed < 55)
        {
            horseAnimMul = 1.8f;
            attackMul = 2.4f;
            distToAttack = 70;
        }
        else if (Speed >= 55 && Speed < 60)
        {
            horseAnimMul = 1.9f;
            attackMul = 2.5f;
            distToAttack = 70;
        }
        else if (Speed >= 60 && Speed < 65)
        {
            horseAnimMul = 2f;
            attackMul = 2.6f;
            distToAttack = 70;
        }
        else if (Speed >= 65 && Speed < 70)
        {
            horseAnimMul = 2.1f;
            attackMul = 2.8f;
            distToAttack = 70;
        }
        else if (Speed >= 70)
        {
            horseAnimMul = 2.2f;
            attackMul = 3f;
            distToAttack = 70;
        }
    }


    private void FixedUpdate()
    {
        EnemyMove();
        float camDistance = Vector3.Distance(transform.position, mainCam.transform.position);
        if (camDistance < distToAttack)
        {
            Attack();
        }
    }
    void EnemyMove()
    {
        transform.Translate(0, 0, 1 * Speed * Time.deltaTime);
        positionVector.z = transform.position.z;
        transform.position = positionVector;
    }

    public void Attack()
    {
        // Unlike the one-sided enemy, this checks the enemy's own death state and ignores fever.
        if (!GameManager.instance.isPlayerDead && !isEnemyDead)
        {
            if (isRightEnemy)
            {
                attack_RightPlay();
            }
            else
            {
                attack_LeftPlay();
            }
        }
    }

    private void attack_RightPlay()
    {
        // Each attack shows only the lance on the attacking side.
        eAnimator.SetTrigger(attack_Right);
        lanceInsPoint_Right.SetActive(true);
        lanceInsPoint_Left.SetActive(false);
    }

    private void attack_LeftPlay()
    {
        eAnimator.SetTrigger(attack_Left);
        lanceInsPoint_Left.SetActive(true);
        lanceInsPoint_Right.SetActive(false);
    }
    private void enemyCheck()
    {
        if (isRightEnemy)
        {
            eAnimator.SetBool("isRightEnemy", true);
            lanceInsPoint_Right.SetActive(true);
            lanceInsPoint_Left.SetActive(false);
        }
        else
        {
            eAnimator.SetBool("isRightEnemy", false);
            lanceInsPoint_Left.SetActive(true);
            lanceInsPoint_Right.SetActive(false);
        }
    }

    public void Death()
    {
        if (!isEnemyDead)
        {

            if (oneSideHurdleSpawner.instance != null)
            {
                oneSideHurdleSpawner.instance.SpawnObject();
            }
            GameManager.instance.addScore(false);
            // The rider is detached and then jumps to its own first child's position; onDeath
            // destroys it when the 1-second jump ends.
            rider = transform.GetChild(0);
            transform.GetChild(0).parent = null;
            // This must follow the rider assignment above, because it reads rider.GetChild(1) for
            // its target.
            lanceUnParrenting();
            rider.DOJump(rider.GetChild(0).position, 5f, 1, 1f).OnComplete(onDeath);
            eAnimator.SetBool("IsDead", true);

            // Counting happens after scoring; on the last enemy the player takes 1.3 times this
            // speed, for example 50 becomes 65.
            GameManager.instance.deadNpcCount++;
            if (GameManager.instance.deadNpcCount == lvlMnager.instance.MaxEnemies)
            {
                player.GetComponent<playerMotor>().Speed = Speed * 1.3f;
            }
            isEnemyDead = true;
            // right_Attack is static, so every two-sided enemy's death overwrites the same flag.
            if (isNextRight)
            {
                playerMotorTwoSided.right_Attack = true;
            }
            else
            {
                playerMotorTwoSided.right_Attack = false;
            }
        }

    }

    private void onDeath()
    {
        // Only the rider is destroyed here; Death itself never destroys the horse.
        Destroy(rider.gameObject);
    }

    void lanceUnParrenting()
    {
        if (isRightEnemy)
        {
            lanceInsPoint_Right.transform.parent = null;
            lanceInsPoint_Right.transform.DOJump(rider.GetChild(1).position, 3f, 1, 1.5f).OnComplete(lanceDestroy);
        }
        else
        {
            lanceInsPoint_Left.transform.parent = null;
            lanceInsPoint_Left.transform.DOJump(rider.GetChild(1).position, 3f, 1, 1.5f).OnComplete(lanceDestroy);
        }
    }

    public void DestroyerDeath()
    {
        Destroy(gameObject);
    }

    void lanceDestroy()
    {
        // The lance is destroyed as soon as its jump lands, with no falling phase.
        if (isRightEnemy)
        {
            Destroy(lanceInsPoint_Right);
        }
        else
        {
            Destroy(lanceInsPoint_Left);
        }
    }
}
