/*
 * Moves an NPC rider forward along z each physics step at the NPC speed stored in DataManager,
 * holding x at xPos and y at the starting height. horseAnimSpeed maps that speed to an animation
 * multiplier that rises by 0.1 for each 5 units. DestroyerDeath removes the rider at once. onDeath
 * removes this object after a delay and its rider slightly later.
 */
using UnityEngine;

public class boarRun : MonoBehaviour {

    public float Speed = 10f;
    public float xPos;
    public GameObject LootBucket;
    internal bool isEnemyDead;
    internal Animator eAnimator;
    Vector3 positionVector;
    GameObject player, mainCam;
    Transform rider;
    Animator horseAnim;
    float horseAnimMul;
    internal float camDistance;
    internal bool isFevered;

	void Start () {       
        mainCam = Camera.main.gameObject;
        player = GameManager.instance.Player;
        horseAnim = GetComponent<Animator>();
		transform.position = new Vector3 (xPos,transform.position.y,transform.position.z);
        positionVector = transform.position;
        // Replaces the inspector value of Speed with the stored NPC speed.
        NpcSpeed();
	}	

    void NpcSpeed()
    {
        Speed = DataManager.instance.getNpcSpeed;
    }
    void horseAnimSpeed()
    {
        // For example, speed 47 gives 1.7 and any speed of 70 or more gives 2.2.
        if (Speed < 20)
        {
            horseAnimMul = 1.1f;
        }
        else if (Speed >= 30 && Speed < 35)
        {
            horseAnimMul = 1.4f;
        }
        else if (Speed >= 35 && Speed < 40)
        {
            horseAnimMul = 1.5f;
        }
        else if (Speed >= 40 && Speed < 45)
        {
            horseAnimMul = 1.6f;
        }
        else if (Speed >= 45 && Speed < 50)
        {
            horseAnimMul = 1.7f;
        }
        else if (Speed >= 50 && Speed < 55)
        {
            horseAnimMul = 1.8f;
        }
        else if (Speed >= 55 && Speed < 60)
        {
            horseAnimMul = 1.9f;
        }
        else if (Speed >= 60 && Speed < 65)
        {
            horseAnimMul = 2f;
        }
        else if (Speed >= 65 && Speed < 70)
        {
            horseAnimMul = 2.1f;
        }
        else if (Speed >= 70)
        {
            horseAnimMul = 2.2f;
        }
    }


    void FixedUpdate () {
        EnemyMove ();
    }

    void EnemyMove()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the rider covers Speed
		// units per second along its local forward axis. Restoring positionVector afterwards keeps
		// only the new z, so x and y cannot drift.
		transform.Translate (0f, 0f, 1f * Speed * Time.deltaTime);
		positionVector.z = transform.position.z;
		transform.position = positionVector;

	}

	public void Death()
	{
    }
	private void onDeath()
	{        
        // rider must be set before this runs. This object is removed after 2 s and the rider
        // after 2.5 s.
        Destroy (rider.gameObject,2.5f);
        Destroy (gameObject,2f);
	}

    public void DestroyerDeath()
    {
        Destroy(gameObject);
    }
}
