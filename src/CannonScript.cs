using UnityEngine;

/// <summary>
/// Ball Shoot cannon: holds the ball, aims away from the finger like a slingshot while the pointer
/// is held, shows the ball's path with the dots and fires on release. BallShootMain enables only
/// the active cannon, so only that one runs Update; Instance points at it.
/// </summary>
public class CannonScript : MonoBehaviour {

    public static CannonScript Instance;
    /// <summary>
    /// True from the shot until CannonballScript clears it.
    /// </summary>
    public static bool isBallThrown;
    public GameObject[] dots;
    public float force = 14;
    public float dotsTimeStep = 0.1f;
    private bool aiming;

    void OnEnable()
    {
        Instance = this;
        aiming = false;
    }

    void Update()
    {
        // A finished round leaves the ball where it fell, and a tap on the exit menu's buttons
        // neither aims nor fires.
        if (!BallShootMain.gameOn || isBallThrown || BallShootMain.Instance.exitMenu.activeSelf)
            return;

        GameObject ball = BallShootMain.Instance.ball;
        Rigidbody2D ballRb = ball.GetComponent<Rigidbody2D>();
        ball.SetActive(true);
        ball.transform.position = transform.position;
        ballRb.velocity = Vector2.zero;
        ballRb.gravityScale = 0;
        ball.GetComponent<CircleCollider2D>().enabled = false;

        if (Input.GetMouseButton(0))
        {
            // Points from the finger toward the cannon, so the barrel faces away from the drag.
            Vector3 direction = Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // The -90 offset makes the barrel (transform.up) point along the direction.
            transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
            aiming = true;
            ShowDots(ballRb);
        }
        else if (Input.GetMouseButtonUp(0) && aiming)
        {
            aiming = false;
            DeactivateDots();
            ball.GetComponent<CircleCollider2D>().enabled = true;
            ballRb.gravityScale = 1;
            ballRb.AddForce(transform.up * force, ForceMode2D.Impulse);
            isBallThrown = true;
            BallShootMain.Instance.PucanjSnd();
        }
    }

    private void ShowDots(Rigidbody2D ballRb)
    {
        // Each dot is where the ball will be one time step later: start + v t + g t^2 / 2.
        Vector2 startVelocity = (Vector2)transform.up * force / ballRb.mass;
        for (int i = 0; i < dots.Length; i++)
        {
            float t = (i + 1) * dotsTimeStep;
            dots[i].SetActive(true);
            dots[i].transform.position = (Vector2)transform.position + startVelocity * t + 0.5f * Physics2D.gravity * t * t;
        }
    }

    public void DeactivateDots()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].SetActive(false);
        }
    }

    public void ballIn()
    {
        aiming = false;
        DeactivateDots();
    }
}
