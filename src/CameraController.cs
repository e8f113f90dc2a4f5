/*
 * Keeps the camera rig at a fixed offset from the player by rewriting its position every
 * LateUpdate, using an offset measured once in Start from where both start in the scene. When the
 * player dies, it shakes once and stops following. When the level is complete it also stops
 * following, and Update widens the child camera's field of view toward 65. Start reads
 * GameManager.instance.Player, so that must already be set.
 */
using System.Collections;
using DG.Tweening;
using EZCameraShake;
using UnityEngine;

public class CameraController : MonoBehaviour
{

    internal GameObject player;

    public Vector3 offset;

    Camera cam;
    public float animationDuration = 1f;

    private bool isGameOver;
    private bool isLevelComplete;
    float transition;
    float gOverTransition;
    Vector3 endOffset;


    Vector3 startPos;
    Vector3 endPos;
    float startTransition;

    bool startFlag;
    float xRot;

    float endYPos;

    private void Start()
    {
        player = GameManager.instance.Player;
        // The offset comes from scene placement: a rig at (0,10,-15) and a player at (0,0,0) give
        // (0,10,-15), which LateUpdate adds back each frame.
        offset = transform.position - player.transform.position;
        cam = GetComponentInChildren<Camera>();
        startPos = transform.position;
        endPos = new Vector3(0, 17.6f, -19.5f);
    }


    // Update is called once per frame
    private void Update()
    {
        if (GameManager.instance.isLevelComplete && cam.fieldOfView < 65)
        {
            // The angle grows by 15 degrees per second, so going from 50 to 65 takes about one
            // second; the last step may pass 65 slightly before the check stops it.
            cam.fieldOfView += Time.deltaTime * 15;
        }
        else
        {

        }
    }

    void gameOver()
    {
        if (gOverTransition < 1)
        {
            transform.Translate(transform.up * Time.deltaTime * 30);
            transform.Translate(transform.forward * Time.deltaTime * 100);
            // With the default animationDuration of 1, this first phase lasts one second; the
            // second phase adds deltaTime/2 and so lasts two seconds.
            gOverTransition += Time.deltaTime * 1 / animationDuration;
        }
        else if (gOverTransition < 2 && gOverTransition >= 1)
        {
            transform.Translate(-transform.forward * Time.deltaTime * 100);
            gOverTransition += Time.deltaTime * 1 / 2;
        }
    }

    bool shakeFlag;
    private IEnumerator shakeCall(float time)
    {
        yield return new WaitForSeconds(time);
        CameraShaker.Instance.ShakeOnce(4, 4, 0.1f, 1);
    }

    private void LateUpdate()
    {
        // shakeFlag makes the death shake fire on only one frame; that frame and every later one
        // return before the follow code, so the camera stays where it was.
        if (GameManager.instance.isPlayerDead && !shakeFlag)
        {
            CameraShaker.Instance.ShakeOnce(4, 4, 0.5f, 1);
            shakeFlag = true;
            return;
        }
        if (GameManager.instance.isPlayerDead)
        {
            return;
        }
        if (GameManager.instance.isLevelComplete)
        {

        }
        else
        {
            // LateUpdate runs after all Update calls, so this uses the player's position for the
            // current frame.
            transform.position = player.transform.position + offset;
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }

    }
    public void SetTarget(GameObject gm)
    {
        // The gm argument is not read; this only re-measures the offset from the current player.
        offset = transform.position - player.transform.position;
    }

    void LevelComplete()
    {
        isLevelComplete = true;
    }

    void LevelFail()
    {
        isGameOver = true;
    }
}
