/*
 * Acts as the kill zone for Pong. Any ball that touches it is removed and a life is taken through
 * the static counters in PongMiniGameScript. The game then ends if no lives are left, or a new
 * ball is served.
 */
using UnityEngine;

public class PongDeathScript : MonoBehaviour {

    PongMiniGameScript pongScript;

    void Start () {
        pongScript = FindObjectOfType<PongMiniGameScript>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ball")
        {
            coll.gameObject.SetActive(false);
            PongMiniGameScript.numberOfLifes--;
            PongMiniGameScript.numberOfActiveBalls--;
            pongScript.lifes.text = PongMiniGameScript.numberOfLifes.ToString();
            pongScript.PlayLifeLostSound();
            if(PongMiniGameScript.numberOfLifes == 0)
            {
                pongScript.GameOver();
            }
            else
            {
                pongScript.SpawnBall();
            }
        }
    }
}
