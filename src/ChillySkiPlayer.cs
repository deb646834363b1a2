/*
 * Reports the ski player's trigger contacts to ChillySkiMain by collider name. Diamonds are
 * counted and hidden, walls and Death end the run, and passing a Border obstacle adds a point and
 * spawns a bonus effect.
 */
using UnityEngine;

public class ChillySkiPlayer : MonoBehaviour
{
    ChillySkiMain mainScript;
    public GameObject bonusPrefab;

    public static GameObject goToDeactivateOnContinue;

    private void Start()
    {
        // ChillySkiMain is looked up on the main camera object.
        mainScript = Camera.main.GetComponent<ChillySkiMain>();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.name == "Diamond")
        {
            ChillySkiMain.AddOneDiamond();
            mainScript.PlayDiamondWon();
            coll.gameObject.SetActive(false);
        }
        else if (coll.name == "LeftWall" || coll.name == "RightWall" || coll.name == "Death")
        {
            mainScript.PlayCollisionSound();
            mainScript.GameOver();
        }
        else if(coll.name == "Border")
        {
            mainScript.score++;
            mainScript.PlayBonusPoint();
            mainScript.RefreshScoreDisplay();
            Instantiate(bonusPrefab, coll.transform.position, Quaternion.identity);
        }
    }
}
