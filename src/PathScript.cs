/*
 * Asset that groups a path chunk prefab with finish and enemy prefabs, made from the create menu.
 */
using UnityEngine;


[CreateAssetMenu(menuName ="Create path" ,fileName="New Path" , order = 3)]
public class PathScript : ScriptableObject
{
    public GameObject pathPrefab;
    public GameObject finishPoint;
    public GameObject rightEnemies;
    public GameObject pigEnemy;
    public GameObject leftEnemies;
}
