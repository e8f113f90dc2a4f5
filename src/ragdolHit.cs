using UnityEngine;

/// <summary>
/// Links a ragdoll part to its EnemyMotor for playerWeaponAttack.
/// </summary>
public class ragdolHit : MonoBehaviour
{

    public EnemyMotor eMotor;
    public GameObject pelvis;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
