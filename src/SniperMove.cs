/*
 * Moves this object, with the main camera, leg by leg through the Target array. Setting isMoving1
 * from outside requests the next leg. Update then turns the camera toward the target for 0.2
 * seconds and starts the Move coroutine, which steps a helper transform forward each frame and
 * copies its position here. _Length counts legs and selects which PlayerController SetMonster call
 * runs; once it reaches Target.Length, Update does nothing more. With isWOW set, a leg follows the
 * waypoints of a MoveTarget on the target; otherwise it goes straight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SniperMove : MonoBehaviour {

    private UnityEngine.AI.NavMeshAgent Player;

    public float speed = 10f;
    private float _Timer;
    public Transform[] Target;

    public int _Length;
    private Transform Target_last;

    [SerializeField]
    private Transform followTarget;
    private int moveIndex;
    private Coroutine MoveStart;
    private float distanceToTarget;

    public static SniperMove Instance;
    /// <summary>
    /// isMoving1 is the request that starts a leg and is cleared when Move begins, while isMoving
    /// stays true from the turn until one second after arrival.
    /// </summary>
    public bool isMoving, isMoving1;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (_Length >= Target.Length)
            return;
        if (isMoving1 && !move)
        {
            Target_last = Target[_Length];
            float distance = Vector3.Distance(transform.position, Target_last.position);
            // Targets within 1 unit are not travelled to, and the request stays pending.
            if (distance > 1f)
            {
                if (!PlayerController.m_PlayerController.isWOW)
                    Camera.main.GetComponent<JJGyroController>().enabled = false;
                isMoving = true;
                iTween.Stop(Camera.main.gameObject);
                Camera.main.transform.localPosition = Vector3.zero;
                // Turns the camera toward the target every frame while Update counts 0.2 seconds
                // before the move starts.
                iTween.LookUpdate(Camera.main.gameObject, Target_last.position, 5f);

                _Timer += Time.deltaTime;
                if (_Timer > 0.2f)
                {
                    if (!PlayerController.m_PlayerController.isWOW)
                        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = true;

                    // While move is true, Update cannot start another leg, until arrival clears
                    // it.
                    move = true;
                    isMoving1 = false;
                    StartCoroutine(Move());
                    _Timer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    private bool move;
    private bool moved = false;
    private IEnumerator Move()
    {
        while (move)
        {
            if (PlayerController.m_PlayerController.isWOW)
            {
                // In this mode, _Length counts the leg on departure, once per leg because of
                // moved: after the increment, 1 calls SetMonster1, 2 calls SetMonster and 3 or
                // more calls SetMonster3.
                if (!moved)
                {
                    _Length++;
                    if (_Length >= 3)
                        PlayerController.m_PlayerController.SetMonster3();
                    else if (_Length >= 2)
                        PlayerController.m_PlayerController.SetMonster();
                    else
                        PlayerController.m_PlayerController.SetMonster1();
                    moved = true;
                }
                var targetList = Target_last.GetComponent<MoveTarget>();

                Vector3 nextPos = Target_last.transform.position;
                // Waypoints of an optional MoveTarget on the target are visited in order,
                // moveIndex advances within 0.5 units of each one, and after the last one the
                // heading is the target itself.
                if (targetList != null && moveIndex < targetList.movePos.Length)
                {
                    Transform next = targetList.movePos[moveIndex];
                    nextPos = next.position;
                }
                followTarget.LookAt(nextPos);                                // 实现灵活转向

                float angle = Mathf.Min(1, Vector3.Distance(followTarget.position, nextPos) / distanceToTarget) * 45;
                followTarget.rotation = followTarget.rotation * Quaternion.Euler(Mathf.Clamp(-angle, 0, 0), 0, 0);

                float distanceToNext = Vector3.Distance(followTarget.position, nextPos);              // 之间的距离
                if (distanceToNext < 0.5f) moveIndex++;

                float distanceToLast = Vector3.Distance(followTarget.position, Target_last.transform.position);              // 之间的距离
                // Arrival within 0.5 units ends the loop and resets the waypoint state for the
                // next leg.
                if (distanceToLast < 0.5f)                                                           // 近的时候与某个target相撞
                {
                    move = false;
                    _Timer = 0f;
                    iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 0.2f);
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = false;
                    moveIndex = 0;
                    moved = false;
                }
                // Each step is the smaller of speed * deltaTime and the distance left to the
                // target: with speed 10 at 30 frames a second, that is about 0.33 units, but it
                // never goes past that distance.
                followTarget.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceToLast));          // 前进

                transform.position = followTarget.position;
            }
            else
            {
                Vector3 nextPos = Target_last.transform.position;
                followTarget.LookAt(nextPos);                                // 实现灵活转向
                float angle = Mathf.Min(1, Vector3.Distance(followTarget.position, nextPos) / distanceToTarget) * 45;
                followTarget.rotation = followTarget.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -20, 20), 0, 0);

                float distanceToLast = Vector3.Distance(followTarget.position, Target_last.transform.position);              // 之间的距离
                if (distanceToLast < 0.5f)                                                           // 近的时候与某个target相撞
                {
                    // In this mode, the leg is counted on arrival instead of on departure.
                    _Length++;
                    if (_Length >= 2)
                        PlayerController.m_PlayerController.SetMonster();
                    else
                        PlayerController.m_PlayerController.SetMonster1();

                    move = false;
                    _Timer = 0f;
                    iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 0.2f);
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = false;
                }
                followTarget.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceToLast));          // 前进

                transform.position = followTarget.position;
            }
            yield return null;
        }
        // One second after arrival, the moving flag clears and the gyro camera control is switched
        // back on.
        yield return new WaitForSeconds(1);
        isMoving = false;
        Camera.main.GetComponent<JJGyroController>().enabled = true;
    }
}
