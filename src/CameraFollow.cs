/*
 * Keeps a camera trailing the player object with separate horizontal and vertical smoothing, adds
 * a short random shake on request, and can ask the Android activity to vibrate. Awake stores the
 * component in the static Instance so other scripts can reach it. Awake and OnEnable both reset
 * the camera to a fixed start point, with stickHero raising its height by 1. FixedUpdate moves the
 * camera toward the player and Update adds the shake offset on the same transform, so the two
 * movements combine.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    //Ovu kameru koristim UNIVERZALNO za vire
    public static CameraFollow Instance;
    /// <summary>
    /// SmoothDamp reads and rewrites each axis speed through ref, so these values must persist from
    /// one physics step to the next.
    /// </summary>
    public Vector2 velocity;
    public float smoothTimeY;
    public float smoothTimeX;
    public GameObject player;
    public float shakeTimer;
    public float shakeAmount;
    //Ako se karakter nalazi na spratu zakaci kameru za njega
    public bool stickHero;

    void Awake()
    {
        //ovde spelovan Instance-a se postavlja na this
        Instance = this;
        // FixedUpdate never changes z, so the -10 set here stays for the camera's whole life.
        if (!stickHero) 
        {
            transform.GetComponent<Transform> ().position = new Vector3 (0, 0, -10);
        }
        else 
        {
            transform.GetComponent<Transform> ().position = new Vector3 (0, 1, -10);
        }
        Debug.Log ("Pos awake");
    }
    void OnEnable()
    {
        if (!stickHero) 
        {
            transform.GetComponent<Transform> ().position = new Vector3 (0, 0, -10);
        }
        else 
        {
            transform.GetComponent<Transform> ().position = new Vector3 (0, 1, -10);
        }
        Debug.Log ("Pos enable");
    }
    void FixedUpdate()
    {
        float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeY);
        transform.position = new Vector3(posX,posY , transform.position.z);
    }
    void Update()
    {
        // The timer counts down by frame time. For example, ShakeCamera(0.5f, 0.3f) gives random
        // offsets of up to 0.5 units for about 0.3 seconds. The offset is never undone, and the
        // damping in FixedUpdate pulls the camera back toward the player.
        if(shakeTimer >= 0)
        {
            Vector2 shakePos = Random.insideUnitCircle * shakeAmount;
            transform.position = new Vector3(transform.position.x + shakePos.x, transform.position.y + shakePos.y,transform.position.z);
            shakeTimer -= Time.deltaTime;
        }
    }
    public void ShakeCamera(float shakePwr, float shakeDur)
    {
        shakeAmount = shakePwr;
        shakeTimer = shakeDur;
    }
    public void Vibrate()
    {
        if (!Application.isEditor) 
        {
            using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _activity.Call("Vibrate", string.Empty);
                }
            }
        }
    }
}
