/*
 * When an object named Ball touches this collider, the launch ball is reset and a new rising row
 * spawns.
 */
using UnityEngine;

public class BottomCollider : MonoBehaviour 
{

    private void OnCollisionEnter2D(Collision2D coll) 
	{
		if(coll.collider.name == "Ball")
		{
			DropTheBallMain.Instance.ResetBallPosition();
			DropTheBallMain.Instance.GenerateBalls();
		}
	}
}
