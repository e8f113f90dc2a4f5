/*
 * On each enable, pushes every Rigidbody whose collider overlaps a sphere of the given radius away
 * from this object's position.
 */
using UnityEngine;

public class boxAddforce : MonoBehaviour {

    public float power = 5f;    
    public float radius = 3f;
 
	void OnEnable () {
       explosion();
    }

    void explosion()
    {

        Vector3 center = transform.position;

        Collider[] hits = Physics.OverlapSphere(center, radius);

        foreach (Collider hit in hits)
                {

                    //Apply force to all Rigidbodies that are withing radius of blast

                Rigidbody rb = hit.GetComponent<Rigidbody>();

              

                if (rb!=null)
                {
                        // The final argument of 3 adds upward lift to each push. A body with
                        // several colliders in range is pushed once per collider.
                        rb.AddExplosionForce(power, center, radius,3f);
                }                        
                }
    }
}
