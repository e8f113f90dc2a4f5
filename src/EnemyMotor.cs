/*
 * Drives a mounted enemy in one lane. Start snaps it to xPos and reads its speed from DataManager.
 * From that speed it picks horse-run and attack animation multipliers, and from the player's speed
 * it picks an attack distance. Each FixedUpdate moves it forward while pinning x and y, and
 * triggers the right lance attack whenever the main camera is closer than distToAttack. Death runs
 * only once, guarded by isEnemyDead. It updates GameManager counters and score, the spawner and
 * the UI, then detaches the rider and lance and schedules both to be destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyMotor : MonoBehaviour
{

    public float xPos;
    public GameObject lanceInsPoint_Right;
    public GameObject humanCharacter;
    /// <summary>
    /// When set, Death makes this the GameManager's current enemy, unless the kill was the level's
    /// last one.
    /// </summary>
    internal EnemyMotor eMotor;


    /// <summary>
    /// Set at the end of Death; enemyWeaponAttack reads it so a dead enemy's lance no longer kills
    /// the player.
    /// </summary>
    internal bool isEnemyDead;

    internal Animator eAnimator;
    Vector3 positionVector;
    GameObject player;
    GameObject mainCam;
    public float Speed = 10f;

    public float distToAttack = 55f;
    public float distToDetectEnemy = 55f;
    private string attack_Right = "RightAttack";
    Transform rider;
    Animator horseAnim;
    float horseAnimMul;
    float attackMul;
    internal float camDistance;
    internal bool isFevered;
    private void Start()
    {
        mainCam = Camera.main.gameObject;
        player = GameManager.instance.Player;
        eAnimator = humanCharacter.GetComponent<Animator>();
        horseAnim = GetComponent<Animator>();

        transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
        positionVector = transform.position;
        // NpcSpeed must run before horseAnimSpeed, because the multipliers are picked from Speed;
        // the inspector value of Speed is overwritten here.
        NpcSpeed();

        horseAnimSpeed();
        setDistAttack();
        horseAnim.SetFloat("HorseRun", horseAnimMul);
        eAnimator.SetFloat("AttackMul", attackMul);
        // Every enemy writes its own distance here in Start, so the one started last sets the
        // shared value.
        GameManager.instance.distToAttackGraph = distToAttack;
    }

    private void NpcSpeed()
    {
        Speed = DataManager.instance.getNpcSpeed;
    }

    private void setDistAttack()
    {
        // The bands cover every speed, so distToAttack is always replaced: a player speed of 45
        // gives 70, exactly 85 gives 90 and 85.5 gives 100.
        float _playerSpeed = GameManager.instance.Player.GetComponent<playerMotor>().Speed;
        if (_playerSpeed < 20)
        {
            distToAttack = 50f;
        }
        else if (_playerSpeed >= 20 && _playerSpeed < 30)
        {
            distToAttack = 60f;
        }
        else if (_playerSpeed >= 30 && _playerSpeed < 40)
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

    private void horseAnimSpeed()
    {
        // Every Speed falls in one band; for example 47 gives a horse multiplier of 1.7 and an
        // attack multiplier of 1.8, and 70 or more caps both at 2.2.
        if (Speed < 20)
        {
            horseAnimMul = 1.1f;
            attackMul = 1.1f;
        }
        else if (Speed >= 20 && Speed < 30)
        {
            horseAnimMul = 1.3f;
            attackMul = 1.4f;
        }
        else if (Speed >= 30 && Speed < 35)
        {
            horseAnimMul = 1.4f;
            attackMul = 1.5f;
        }
        else if (Speed >= 35 && Speed < 40)
        {
            horseAnimMul = 1.5f;
            attackMul = 1.6f;
        }
        else if (Speed >= 40 && Speed < 45)
        {
            horseAnimMul = 1.6f;
            attackMul = 1.7f;
        }
        else if (Speed >= 45 && Speed < 50)
        {
            horseAnimMul = 1.7f;
            attackMul = 1.8f;
        }
        else if (Speed >= 50 && Speed < 55)
        {
            horseAnimMul = 1.8f;
            attackMul = 1.9f;
        }
        else if (Speed >= 55 && Speed < 60)
        {
            horseAnimMul = 1.9f;
            attackMul = 2;
        }
        else if (Speed >= 60 && Speed < 65)
        {
            horseAnimMul = 2f;
            attackMul = 2.1f;
        }
        else if (Speed >= 65 && Speed < 70)
        {
            horseAnimMul = 2.1f;
            attackMul = 2.2f;
        }
        else if (Speed >= 70)
        {
            horseAnimMul = 2.2f;
            attackMul = 2.2f;
        }
    }


    private void FixedUpdate()
    {
        EnemyMove();
        // Distance is measured to the main camera, not to the player object.
        camDistance = Vector3.Distance(transform.position, mainCam.transform.position);
        if (camDistance < distToAttack)
        {
            // Attack is called again on every physics step while the enemy stays in range,
            // re-setting the trigger each time.
            Attack();
        }
    }
    void EnemyMove()
    {
        // Translate moves along local z; copying back x and y from positionVector means only the
        // world z actually changes.
        transform.Translate(0, 0, 1 * Speed * Time.deltaTime);
        positionVector.z = transform.position.z;
        transform.position = positionVector;
    }

    public void Attack()
    {
        // No attack starts once the player is dead or while fever is on.
        if (!GameManager.instance.isPlayerDead && !GameManager.instance.isFever)
        {
            attack_RightPlay();
        }
    }

    private void attack_RightPlay()
    {
        eAnimator.SetTrigger(attack_Right);
        lanceInsPoint_Right.SetActive(true);
    }

    public void Death()
    {
        if (!isEnemyDead)
        {
            // Fever kills skip the kill counter, the spawner update and the perfect-streak logic;
            // score, detachment and destruction still happen.
            if (!isFevered)
            {
                GameManager.instance.deadNpcCount++;
            if (oneSideHurdleSpawner.instance != null)
            {
                // The n-th counted kill clears spawner slot n-1; for example, the third kill
                // clears enemies[2].
                oneSideHurdleSpawner.instance.enemies[GameManager.instance.deadNpcCount - 1] = null;
                oneSideHurdleSpawner.instance.SpawnObject();
            }
            if (GameManager.instance.isPerfect)
            {
                    GamePlayUi.instance.Perfect(gameObject);
                
            }
            else
            {
                // A kill that isn't perfect resets the UI's perfect streak to zero.
                GamePlayUi.instance.perfectCount = 0;
            }
            }
            
            GameManager.instance.addScore(isFevered);
            rider = humanCharacter.transform;
            // The rider is unparented so that destroying the horse does not take the rider with
            // it, and so it can stay on its own timer.
            rider.parent = null;
            lanceUnParrenting();
            if (GameManager.instance.deadNpcCount == lvlMnager.instance.MaxEnemies)
            {
                // On the last enemy the player takes 1.5 times this enemy's speed; for example, 40
                // becomes 60.
                player.GetComponent<playerMotor>().Speed = Speed * 1.5f;
            }
            else if (eMotor != null)
            {
                GameManager.instance.currentEnemy = eMotor;
            }

            // Because fever kills don't raise deadNpcCount, this counts fevered kills made after
            // the maximum was reached; the third of them stops the finish object.
            if (GameManager.instance.deadNpcCount == lvlMnager.instance.MaxEnemies && isFevered)
            {
                GameManager.instance.feveredEnemyCounter++;
                if (GameManager.instance.feveredEnemyCounter == 3)
                {

                    oneSideHurdleSpawner.instance.spawnedFinish.GetComponent<endPointMove>().Speed = 0;
                }
            }

            // Every death adds 5 through the UI score, on top of GameManager.addScore.
            GamePlayUi.instance.setScore(5, false);
            if (DataManager.instance.getVibrationStatus == 1)
                Vibration.Vibrate(20);
            isEnemyDead = true;
            // isEnemyDead is set before destruction is scheduled, so repeated Death calls during
            // the 2-second delay do nothing.
            onDeath();

        }

    }

    private void onDeath()
    {
        // The rider is destroyed after the horse, leaving time for the lance jump that reads
        // rider's children.
        Destroy(rider.gameObject, 2.5f);
        Destroy(gameObject ,2f);
    }

    void lanceUnParrenting()
    {
        // Unparenting lets the lance fly on its own; the target position is read once, when the
        // jump starts.
        lanceInsPoint_Right.transform.parent = null;
        // Jumps the lance to the rider's second child; rider must have at least two children.
        lanceInsPoint_Right.transform.DOJump(rider.GetChild(1).position, 3f, 1, 1.5f).OnComplete(lanceDestroy);
    }

    public void DestroyerDeath()
    {
        // Destroys the horse at once and skips scoring and counters; the rider is still a child
        // here, so it is destroyed too.
        Destroy(gameObject);
    }

    void lanceDestroy()
    {
        // After landing, the lance becomes a falling physics body and is removed 1.5 seconds
        // later, about 3 seconds after Death.
        lanceInsPoint_Right.GetComponent<Rigidbody>().isKinematic = false;
        lanceInsPoint_Right.GetComponent<Rigidbody>().useGravity = true;
        Destroy(lanceInsPoint_Right, 1.5f);
    }
}
