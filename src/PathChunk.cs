/*
 * Recycles a path chunk once the camera passes it. Every second after enabling, it checks whether
 * the chunk lies behind the main camera on z, deactivates its parent chunk and asks PathGeneration
 * for the next one.
 */
using UnityEngine;

public class PathChunk : MonoBehaviour
{
    GameObject cam;
    int count;
    GameObject parent;

    private void Awake()
    {
        cam = Camera.main.gameObject;
    }

    private void OnEnable()
    {
        
        parent = transform.parent.gameObject;
        // Cancelling first means a re-enabled chunk still runs only one repeating check.
        CancelInvoke("DistanceCheck");
        InvokeRepeating("DistanceCheck", 1f, 1f);
    }

    void DistanceCheck()
    {
        if (GameManager.instance.isLevelComplete || GameManager.instance.isPlayerDead)
        {
            return;
        }
        
        
        if (cam == null)
        {
            cam = Camera.main.gameObject;
        }
        
        if (transform.parent.gameObject.activeSelf)
        {
            if (transform.position.z < cam.transform.position.z)
            {
                parent.SetActive(false);
                PathGeneration.instance.SpawnPath();
            }    
        }
    }
    
}
