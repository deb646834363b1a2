/*
 * Deactivates whatever enters its trigger, and clears the diamond flag when that object showed the
 * diamond sprite.
 */
using UnityEngine;

public class SpaceShooterBotEdge : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        coll.gameObject.SetActive(false);

        if(coll.GetComponent<SpriteRenderer>().sprite == SpaceShooterScript.Instance.diamondSprite)
        {
            MeteorScript.hasDiamondActive = false;
        }
    }
}
