/*
 * Pooled falling meteor for the shooter game, rerolled on each activation from the sprites, speed
 * range and diamond flag kept static on SpaceShooterScript. While the game runs it falls and spins
 * each frame and hides itself below a fixed height. Bullet hits cost it lives; at zero they
 * trigger a pooled explosion, a score or diamond, and a speed-up for later meteors, while touching
 * the player costs the player a life.
 */
using UnityEngine;

public class MeteorScript : MonoBehaviour
{
    float randomScale;
    Vector3 speed;
    float rotationSpeed;

    int lives;

    /// <summary>
    /// Shared by every meteor so that at most one diamond is on screen; cleared when that diamond
    /// leaves play.
    /// </summary>
    public static bool hasDiamondActive;

    SpriteRenderer thisRend;

    public ParticleSystem trailParticle;

    private void Awake()
    {
        thisRend = GetComponent<SpriteRenderer>();
    }


    void OnEnable()
    {
        thisRend.sprite = SpaceShooterScript.staticMeteorSprites[Random.Range(0, SpaceShooterScript.staticMeteorSprites.Length)];

        randomScale = Random.Range(0.3f, 1f);

        // Bigger meteors take more hits: a scale below 0.5 gives 1 life, 0.5 up to 0.7 gives 2,
        // and the rest give 3, so a scale of 0.62 needs two bullets.
        if (randomScale < 0.5f)
        {
            lives = 1;
        }
        else if (randomScale >= 0.5f && randomScale < 0.7f)
        {
            lives = 2;
        }
        else
        {
            lives = 3;
        }

        // About a 5 in 100 chance, and only while no diamond is out; the lives rolled above are
        // kept even though the scale is forced to the smallest size.
        if (Random.Range(0, 100) < 5 && !hasDiamondActive)
        {
            hasDiamondActive = true;

            thisRend.sprite = SpaceShooterScript.Instance.diamondSprite;

            randomScale = 0.3f;
        }

        transform.localScale = new Vector2(randomScale, randomScale);

        // The speed limits are negative, so y decreases and the meteor moves down by this amount
        // every frame, not scaled by frame time.
        speed = new Vector3(0f, Random.Range(SpaceShooterScript.meteorMinSpeed, SpaceShooterScript.meteorMaxSpeed), 0f);

        if (Random.Range(0, 2) == 0)
        {
            rotationSpeed = Random.Range(25f, 50f);
        }
        else
        {
            rotationSpeed = Random.Range(-25f, -50f);
        }
    }

    /// <summary>
    /// A diamond leaving play any way, shot, fallen, crashed or cleared at game over, lets the
    /// next diamond spawn.
    /// </summary>
    void OnDisable()
    {
        if (thisRend.sprite == SpaceShooterScript.Instance.diamondSprite)
        {
            hasDiamondActive = false;
        }
    }
    void Update()
    {
        if (SpaceShooterScript.gameOn)
        {


            transform.position += speed;
            transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);

            if (transform.localPosition.y < -27f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.transform.tag == "Ball")
        {
            lives--;

            thisRend.color = Color.red;

            // Restarting the timer keeps a meteor that is hit several times in quick succession
            // red until 0.2 s after the last hit.
            CancelInvoke("SetColorBackToNormal");
            Invoke("SetColorBackToNormal", 0.2f);

            if (lives <= 0)
            {
                // Wraps the shared explosion index before use so that it stays inside the pool.
                if (SpaceShooterScript.particleCounter >= SpaceShooterScript.staticMeteorExplosions.Length)
                {
                    SpaceShooterScript.particleCounter = 0;
                }

                // Deactivating first makes the reused explosion go through a fresh activation at
                // this meteor's position.
                SpaceShooterScript.staticMeteorExplosions[SpaceShooterScript.particleCounter].SetActive(false);
                SpaceShooterScript.staticMeteorExplosions[SpaceShooterScript.particleCounter].transform.position = transform.position;
                SpaceShooterScript.staticMeteorExplosions[SpaceShooterScript.particleCounter].SetActive(true);
                SpaceShooterScript.particleCounter++;

                gameObject.SetActive(false);


                if (thisRend.sprite == SpaceShooterScript.Instance.diamondSprite)
                {
                    hasDiamondActive = false;
                    SpaceShooterScript.Instance.AddOneDiamond();
                }
                else
                {
                    SpaceShooterScript.Instance.AddOneScore();
                }

                // Both limits grow more negative, so later meteors fall faster: after 10 kills
                // from the starting -0.1 and -0.15 they are -0.14 and -0.21.
                SpaceShooterScript.meteorMinSpeed -= 0.004f;
                SpaceShooterScript.meteorMaxSpeed -= 0.006f;

                SpaceShooterScript.Instance.PlayRockDestroyed();
            }
            else
            {
                SpaceShooterScript.Instance.PlayRockHit();
            }

            coll.gameObject.SetActive(false);
        }
        else if (coll.transform.name == "Player")
        {
            SpaceShooterScript.Instance.RemoveOneLife();

            coll.GetComponent<SpriteRenderer>().color = Color.red;

            CancelInvoke("SetPlayerColorBackToNormal");
            Invoke("SetPlayerColorBackToNormal", 0.2f);

            gameObject.SetActive(false);
        }
    }

    void SetColorBackToNormal()
    {
        thisRend.color = Color.white;
    }

    void SetPlayerColorBackToNormal()
    {
        SpaceShooterScript.Instance.GetComponent<SpriteRenderer>().color = Color.white;
    }
}
