/*
 * Places enemies along one line at fixed x and y, spaced on z. spawnObjectsAtStart creates the
 * first batch, and each SpawnObject call adds one more ahead of the last: the pig, the next enemy
 * or the finish. Each enemy's EnemyMotor gets eMotor pointing at the next, and the enemies array
 * holds them with the finish and pig so GameManager can snapshot and restore their positions.
 * GameManager.enemiesCount serves as both running count and array index.
 */
using System.Collections.Generic;
using UnityEngine;

public class oneSideHurdleSpawner : MonoBehaviour {

    public PathScript hurdle;

    public int MaxHurdleToSpawn;
    public float firstEnemyDistance = 200;
    public float HurdleDistance;
    private GameObject current;
    private GameObject prev;
    public float xPos;
    public float yPos;
    private GameObject mainCam;
    internal bool finishFlag;
    internal GameObject spawnedFinish;
    internal bool pigFlag;
    private int pigCounter;
    internal GameObject pigObj;

    [HideInInspector]
    public GameObject rightEnemies;
    [HideInInspector]
    public GameObject pigEnemy;
    [HideInInspector]
    public GameObject finishPoint;
    public GameObject[] enemies;
    private Vector3 spawnPoint;
    public List<GameObject> enemiesList;

    public static oneSideHurdleSpawner instance;

    /// <summary>
    /// Takes the main camera here so the first enemy can be placed relative to it.
    /// </summary>
    private void Awake () {
        instance = this;
        mainCam = Camera.main.gameObject;
    }

    private void GetHurdleDistance () {
        HurdleDistance = DataManager.instance.getHurdleDistance;

    }
    /// <summary>
    /// Copies the prefabs from hurdle, then keeps the gap at 25 or more.
    /// </summary>
    private void Start () {
        Init_Data ();

        if (HurdleDistance < 25)
        {
            HurdleDistance = 25;
        }
    }

    public void spawnObjectsAtStart () {
        // Sized for MaxEnemies enemies plus one finish slot (at index MaxEnemies) and one pig
        // slot (at index MaxEnemies + 1).
        enemies = new GameObject[lvlMnager.instance.MaxEnemies + 2];
        // The integer Random.Range excludes the max; with MaxEnemies at 4 or below this always
        // gives 4.
        pigCounter = Random.Range (4, lvlMnager.instance.MaxEnemies);
        // The start batch never goes past the level's enemy count.
        if (lvlMnager.instance.MaxEnemies < MaxHurdleToSpawn)
        {
            MaxHurdleToSpawn = lvlMnager.instance.MaxEnemies;
        }
        // With the camera at z 0, firstEnemyDistance 200, HurdleDistance 200 and a batch of 3,
        // enemies land at z 200, 400 and 600. The first becomes GameManager.currentEnemy, and each
        // later one is linked from the one before.
        for (int i = 0; i < MaxHurdleToSpawn; i++)
        {
            // The count is zero only before the first spawn, so this branch runs once per round.
            if (GameManager.instance.enemiesCount == 0)
            {
                spawnPoint = new Vector3 (xPos, yPos, mainCam.transform.position.z + firstEnemyDistance);
            }
            else
            {
                spawnPoint = new Vector3 (xPos, yPos, spawnPoint.z + HurdleDistance);
                prev = current;
            }
            current = Instantiate (rightEnemies);
            GameManager.instance.enemiesCount++;
            enemies[GameManager.instance.enemiesCount - 1] = current;
            current.transform.position = spawnPoint;
            if (GameManager.instance.enemiesCount == 1)
            {
                GameManager.instance.currentEnemy = current.GetComponent<EnemyMotor> ();
            }
            else
            {
                prev.GetComponent<EnemyMotor> ().eMotor = current.GetComponent<EnemyMotor> ();
            }
        }

    }
    private void Init_Data () {
        rightEnemies = hurdle.rightEnemies;
        finishPoint = hurdle.finishPoint;
        pigEnemy = hurdle.pigEnemy;
    }
    /// <summary>
    /// Places three fevered enemies at obj's z plus 150, 250 and 350, then moves every tracked
    /// entry, finish and pig included, 600 units forward and raises the slider maximum by 500.
    /// </summary>
    public void feverIns (GameObject obj) {
        Vector3 spawnPoint = new Vector3 (xPos, yPos, obj.transform.position.z + 150f);
        for (int i = 0; i < 3; i++)
        {
            GameObject current = Instantiate (rightEnemies);
            current.GetComponent<EnemyMotor> ().isFevered = true;
            current.transform.position = spawnPoint;
            spawnPoint += new Vector3 (0, 0, 100);
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] != null)
            {
                enemies[i].transform.position = enemies[i].transform.position + new Vector3 (0, 0, 3 * 200);
            }
        }
        GamePlayUi.instance.lvlSlider.maxValue = (GamePlayUi.instance.lvlSlider.maxValue) + 500;

    }
    /// <summary>
    /// Each call continues one HurdleDistance past the pig if one was just placed, otherwise past
    /// current.
    /// </summary>
    internal void SpawnObject () {
        if (pigFlag)
        {
            spawnPoint = new Vector3 (xPos, yPos, pigObj.transform.position.z + HurdleDistance);
        }
        else
        {
            spawnPoint = new Vector3 (xPos, yPos, current.transform.position.z + HurdleDistance);
        }
        pigFlag = false;
        // The pig appears once enemiesCount reaches pigCounter and takes the last array slot;
        // pigCounter then becomes 0, which enemiesCount no longer equals after the start batch,
        // and no enemy is added on that call.
        if (pigCounter == GameManager.instance.enemiesCount)
        {
            pigObj = Instantiate (pigEnemy);
            pigObj.transform.position = spawnPoint;
            enemies[lvlMnager.instance.MaxEnemies + 1] = pigObj;
            pigCounter = 0;
            pigFlag = true;
        }
        if (!pigFlag)
        {
            // Enemies are added until the count reaches MaxEnemies, each linked from the previous
            // one.
            if (GameManager.instance.enemiesCount < lvlMnager.instance.MaxEnemies)
            {
                prev = current;
                current = Instantiate (rightEnemies);
                GameManager.instance.enemiesCount++;
                enemies[GameManager.instance.enemiesCount - 1] = current;
                current.transform.position = spawnPoint;
                prev.GetComponent<EnemyMotor> ().eMotor = current.GetComponent<EnemyMotor> ();

            }
            else if (GameManager.instance.enemiesCount == lvlMnager.instance.MaxEnemies && finishFlag == false)
            {
                // At the full count the finish spawns once, 80 units short of the spawn point, in
                // the slot at index MaxEnemies.
                GameObject instanceFinish = Instantiate (finishPoint);
                enemies[GameManager.instance.enemiesCount] = instanceFinish;
                instanceFinish.transform.position = new Vector3 (instanceFinish.transform.position.x, instanceFinish.transform.position.y, spawnPoint.z - 80);
                finishFlag = true;
                spawnedFinish = instanceFinish;
            }
        }

        if (GameManager.instance.deadNpcCount == lvlMnager.instance.MaxEnemies)
        {
            // Stops the finish once all enemies are dead; this relies on spawnedFinish already
            // existing.
            spawnedFinish.GetComponent<endPointMove> ().Speed = 0;
        }
    }
}
