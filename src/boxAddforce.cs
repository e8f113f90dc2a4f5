using UnityEngine;

public class boxAddforce : MonoBehaviour {

    public float power = 5f;    
    public float radius = 3f;
 
	/// <summary>
	/// Fires on every enable, so a box that is re-enabled blasts again.
	/// </summary>
	void OnEnable () {
       explosion();
    }

    void explosion()
    {

        Vector3 a = transform.position;

        Collider[] b = Physics.OverlapSphere(a, radius);

        foreach (Collider hit in b)
                {

                    //Apply force to all Rigidbodies that are withing radius of blast

                Rigidbody rb = hit.GetComponent<Rigidbody>();

              

                if (rb!=null)
                {
                        // The upwards modifier of 3 lowers the apparent blast centre, so bodies
                        // are thrown up as well as out.
                        rb.AddExplosionForce(power, a, radius,3f);
                }                        
                }
    }
}
