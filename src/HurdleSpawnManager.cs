/*
 * Lays out the enemy riders of a run along z. Start places an initial batch of MaxHurdleToSpawn
 * riders, each on a random side, and each later SpawnObject call adds one more until the level's
 * MaxEnemies is reached, then drops the finish point. The prefabs come from the PathScript and the
 * spacing comes from DataManager, with a minimum of 25. spawnPoint is the shared cursor of the
 * next slot and current is the last spawned rider; each new rider's side is written into the
 * previous rider's isNextRight, or into playerMotorTwoSided.right_Attack for the first one.
 * GameManager.enemiesCount counts every spawn, the finish point included.
 */
using System;
using UnityEngine;

public class HurdleSpawnManager : MonoBehaviour
{
	public PathScript hurdle;
	public int MaxHurdleToSpawn;
	public float HurdleDistance;
	public GameObject[] X_Positions;
	GameObject current;
	GameObject next;
	[HideInInspector]
	public GameObject rightEnemies;
	[HideInInspector]
	public GameObject leftEnemies;
	[HideInInspector]
	public GameObject finishPoint;
	Vector3 spawnPoint;
	/// <summary>
	/// Awake assigns this without a check, so the most recently awakened spawner is the one
	/// reachable.
	/// </summary>
	public static HurdleSpawnManager instance;

	void Awake ()
	{
		instance = this;
		side = 1;
	}

    void GetHurdleDistance()
    {
        HurdleDistance = DataManager.instance.getHurdleDistance;
    }

	/// <summary>
	/// 1 selects the right prefab and X_Positions[1]; 0 selects the left prefab and X_Positions[0].
	/// </summary>
	int side;

	void Start ()
	{
		Init_Data ();

        // The minimum is applied after Init_Data copies the spacing from DataManager, so a stored
        // 20 becomes 25.
        if (HurdleDistance < 25)
        {
            HurdleDistance = 25f;
        }

		for (int i = 0; i < MaxHurdleToSpawn; i++) {
			// The int overload excludes the upper bound, so side is 0 or 1.
			side = UnityEngine.Random.Range (0, 2);
			if (side == 1) {
				// The first rider of a level goes at z 250 and each later one sits one spacing
				// further; with spacing 30 the second is at 280 and the third at 310.
				if (GameManager.instance.enemiesCount == 0) {
					spawnPoint = new Vector3 (X_Positions [1].transform.position.x, -1.1f, 250f);
				} else {
					spawnPoint = new Vector3 (X_Positions [1].transform.position.x, -1.1f, spawnPoint.z + HurdleDistance);
				}
				// The previous rider learns which side the new one is on. When there is no
				// previous rider, the player's motor gets that side instead.
				if (GameManager.instance.enemiesCount > 0) {
					current.GetComponent<EnemyMotorTwoSided> ().isNextRight = true;
				} else {
					playerMotorTwoSided.right_Attack = true;
				}                
                current = Instantiate(rightEnemies);
                // Keeps the prefab's own x in place of the X_Positions x chosen above; only z and
                // the fixed y of -1.1 come from the slot.
                spawnPoint = new Vector3(current.transform.position.x, spawnPoint.y, spawnPoint.z);
                current.transform.position = spawnPoint;
			} else {
				if (GameManager.instance.enemiesCount == 0) {
					spawnPoint = new Vector3 (X_Positions [0].transform.position.x, -1.1f, 250f);
				} else {
					spawnPoint = new Vector3 (X_Positions [0].transform.position.x, -1.1f, spawnPoint.z + HurdleDistance);
				}
				if (GameManager.instance.enemiesCount > 0) {
					current.GetComponent<EnemyMotorTwoSided> ().isNextRight = false;
				} else {
					playerMotorTwoSided.right_Attack = false;
				}                
                current = Instantiate(leftEnemies);
                spawnPoint = new Vector3(current.transform.position.x, spawnPoint.y, spawnPoint.z);
                current.transform.position = spawnPoint;
			}
			GameManager.instance.enemiesCount++;
		}
		// Leaves spawnPoint one spacing past the last rider, which is the pending slot that
		// SpawnObject fills next.
		spawnPoint = new Vector3 (spawnPoint.x, spawnPoint.y, spawnPoint.z + HurdleDistance);
	}

	void Init_Data ()
	{
		// Must run before the spawn loop, because it supplies the prefabs and the raw spacing.
		rightEnemies = hurdle.rightEnemies;
		leftEnemies = hurdle.leftEnemies;
		finishPoint = hurdle.finishPoint;
        GetHurdleDistance();
    }

	GameObject enemyPrefab;
	int sideIndex;

    internal void SpawnObject ()
	{
		// Spawns into the pending slot while enemiesCount is below MaxEnemies. At exactly
		// MaxEnemies it places the finish point 1.5 spacings short of that slot; for example,
		// spacing 30 and slot z 400 give 355. After that, calls do nothing.
		if (GameManager.instance.enemiesCount <= lvlMnager.instance.MaxEnemies) {
			side = UnityEngine.Random.Range (0, 2);
			if (side == 1) {
				enemyPrefab = rightEnemies;
				sideIndex = 1;
				// current must already hold a spawned rider, as Start provides. It is updated
				// before every spawn, including the finish-point call.
				current.GetComponent<EnemyMotorTwoSided> ().isNextRight = true;
				Debug.Log ("Am Right");
			} else {
				sideIndex = 0;
				enemyPrefab = leftEnemies;
				current.GetComponent<EnemyMotorTwoSided> ().isNextRight = false;
			}

			if (GameManager.instance.enemiesCount < lvlMnager.instance.MaxEnemies) {
				current = Instantiate (enemyPrefab);
                spawnPoint = new Vector3(current.transform.position.x, spawnPoint.y, spawnPoint.z);
                current.transform.position = spawnPoint;
            } else {
				GameObject fin = Instantiate (finishPoint);                
                fin.transform.position = new Vector3(fin.transform.position.x, fin.transform.position.y, spawnPoint.z - HurdleDistance * 1.5f);
            }
			GameManager.instance.enemiesCount++;
			Debug.Log (GameManager.instance.enemiesCount);
			// Moves the pending slot one spacing further. sideIndex only sets the slot's x, which
			// the next spawn replaces with the prefab's x.
			spawnPoint = new Vector3 (X_Positions [sideIndex].transform.position.x, -1.1f, spawnPoint.z + HurdleDistance);
		}
	}
}
