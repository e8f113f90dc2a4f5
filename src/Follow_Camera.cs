/*
 * Moves the object backward along its local z at 10 units per second for the first 2 seconds,
 * about 20 units in all; after transition reaches 1 it stays still.
 */
using UnityEngine;

public class Follow_Camera : MonoBehaviour
{
    private Transform player;
    private Vector3 startOffset;
    private Vector3 moveVector;
    private float transition;
    private float animationDuration = 2f;
    private Vector3 animationOffSet = new Vector3(0, 40, 0);

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (transition < 1)
        {
            transform.Translate(-Vector3.forward * Time.deltaTime * 10);
            transition += Time.deltaTime * 1 / animationDuration;
        }
    }
}
