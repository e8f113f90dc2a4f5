using UnityEngine;

/// <summary>
/// Holds character, horse and weapon arrays only; no logic.
/// </summary>
public class characterSelection : MonoBehaviour
{
    public GameObject[] humanCharacters;
    public GameObject[] horses, weapons;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
