/*
 * Pools path chunks and lays them end to end along z. Awake fills the pool from the first
 * PathScript's prefab, and Start places the first maxVisibleChunks chunks. SpawnPath moves the
 * next pooled chunk to spawnPoint, which always holds the position for the next chunk.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathGeneration : MonoBehaviour
{
    #region Singleton && Variables

    public static PathGeneration instance;
    
    public PathScript[] path;
    public int maxVisibleChunks;
    public Vector3 spawnPoint;
    public float chunkLength;
    public float xPos;
    public float yPos;
    GameObject chunk;
    public int currentIndex;
    int pathValue;
    List<GameObject> pathsList = new List<GameObject>(); 
    public int amountToPool = 8;

    #endregion
    void Awake()
    {
        instance = this;
        for (int i = 0; i < amountToPool; i++)
        {
            chunk = Instantiate(path[pathValue].pathPrefab);
            pathsList.Add(chunk);
            chunk.SetActive(false);
        }
    }

    private void Start()
    {
        // maxVisibleChunks must not exceed amountToPool. For example, with spawnPoint z 0,
        // chunkLength 30 and three chunks, the chunks sit at 0, 30 and 60, spawnPoint ends at 90
        // and currentIndex at 2.
        for (int i = 0; i < maxVisibleChunks; i++)
        {
            pathsList[i].transform.position = spawnPoint;
            pathsList[i].SetActive(true);
            spawnPoint = new Vector3(xPos, yPos, spawnPoint.z + chunkLength);
            currentIndex = i;
        }
    }

    internal void SpawnPath()
    {
        // The index wraps over 0 to 5, so 5 goes back to 0.
        currentIndex = (currentIndex + 1) % 6;
        pathsList[currentIndex].transform.position = spawnPoint;
        pathsList[currentIndex].SetActive(true);
        spawnPoint = new Vector3(xPos, yPos, spawnPoint.z+chunkLength);
    }
    
    void SaveData()
    {
        
    }
}
