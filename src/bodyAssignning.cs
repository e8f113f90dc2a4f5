/*
 * On the first enable, activates one random body from the array for the current level's
 * environment (level number mod 6, so levels cycle through six sets). It then makes every active
 * child Rigidbody kinematic without gravity. Later enables do nothing.
 */
using UnityEngine;

public class bodyAssignning : MonoBehaviour
{
    public GameObject[] Env_1bodys;
    public GameObject[] Env_2bodys;
    public GameObject[] Env_3bodys;
    public GameObject[] Env_4bodys;
    public GameObject[] Env_5bodys;
    public GameObject[] Env_6bodys;
    public Rigidbody[] rigidBodys;
    bool bodyChosen;
    private void OnEnable() {
        // bodyChosen makes this run only on the first enable, so re-enabling keeps the same body.
        if(!bodyChosen)
        {
           

            int _lvl = DataManager.instance.getLevelNo;
            // For example, level 7 gives 1 and uses Env_1bodys, and level 12 gives 0 and uses
            // Env_6bodys; a negative level gives a negative remainder and matches no branch.
            if (_lvl % 6 == 1)
            {
             // The integer Random.Range excludes its maximum, so the index is in bounds; an empty
             // array makes index 0 out of range.
             int _rand = Random.Range(0, Env_1bodys.Length);
             Env_1bodys[_rand].SetActive(true);
            }
            else if (_lvl % 6 == 2)
            {
            int _rand = Random.Range(0, Env_2bodys.Length);
            Env_2bodys[_rand].SetActive(true);
            }
            else if (_lvl % 6 == 3)
            {
                int _rand = Random.Range(0, Env_3bodys.Length);
            Env_3bodys[_rand].SetActive(true);
            }
            else if (_lvl % 6 == 4)
            {
                int _rand = Random.Range(0, Env_4bodys.Length);
            Env_4bodys[_rand].SetActive(true);
            }
            else if (_lvl % 6 == 5)
            {
                int _rand = Random.Range(0, Env_5bodys.Length);
            Env_5bodys[_rand].SetActive(true);
            }
            else if (_lvl % 6 == 0)
            {
                int _rand = Random.Range(0, Env_6bodys.Length);
            Env_6bodys[_rand].SetActive(true);
            }
            // This runs after activation because GetComponentsInChildren skips inactive objects by
            // default, so the chosen body's rigidbodies are included.
            rigidBodys = GetComponentsInChildren<Rigidbody>();
            foreach (var item in rigidBodys)
            {
                item.useGravity = false;
                item.isKinematic = true;
            }
            bodyChosen = true;
        }
    }

    public void emitParticle()
    {
    }
}
