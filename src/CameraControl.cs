/*
 * Follows the player horizontally, clamped between minX and MaxX with y pinned at 0, and jitters
 * up to 0.18 on both axes while shaking. Shake sets the state and an end time; Update snaps back
 * to idle once that time passes.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{

    public static CameraControl Instance;
    public float minX;
    public float MaxX;
    /// <summary>
    /// Time.time at which the current shake ends.
    /// </summary>
    float TimeShake;
    public CameraState cameraState;
    public enum CameraState
    {
        idle,
        shake
    }
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        TimeShake = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (cameraState == CameraState.idle)
        {

            if (PlayerControl.Instance != null)
            {
                transform.position = new Vector3(Mathf.Clamp(PlayerControl.Instance.transform.position.x, minX, MaxX), 0, transform.position.z);
            }
        }
        else
        {
            transform.position = new Vector3(Mathf.Clamp(PlayerControl.Instance.transform.position.x, minX, MaxX) + Random.Range(-0.18f, 0.18f), Random.Range(-0.18f, 0.18f), transform.position.z);
            if (TimeShake <= Time.time)
            {
                transform.position = new Vector3(Mathf.Clamp(PlayerControl.Instance.transform.position.x, minX, MaxX), 0, transform.position.z);
                cameraState = CameraState.idle;
            }
        }
    }
    /// <summary>
    /// Repeated calls only extend the end time, never shorten it: a 0.5 shake at t=1 then a 0.2
    /// shake at t=1.1 still ends at 1.5.
    /// </summary>
    public void Shake(float countDown = 0.2f)
    {
        cameraState = CameraState.shake;
        if (Time.time + countDown > TimeShake)
        {
            TimeShake = Time.time + countDown;
        }
    }




}
