using UnityEngine;

/// <summary>
/// Only caches the parent playerMotor; Start finds it up the hierarchy.
/// </summary>
public class animEvent : MonoBehaviour
{
    private playerMotor motor;
    // Start is called before the first frame update
    void Start()
    {
        motor = GetComponentInParent<playerMotor>();
    }
}
