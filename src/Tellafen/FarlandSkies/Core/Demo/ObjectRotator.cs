/*
 * Spins its object at EulerAngles degrees per second, independent of frame rate.
 */
using UnityEngine;

namespace Tellafen.FarlandSkies.Core.Demo
{
    public class ObjectRotator : MonoBehaviour
    {
        [SerializeField] protected Vector3 EulerAngles;

        protected void Update ()
        {
            transform.Rotate(EulerAngles * Time.deltaTime);
        }
    }
}
