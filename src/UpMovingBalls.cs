/*
 * Runs one pooled block in the drop-the-ball game. Init places it at y -3 in a column with one to
 * six lives. Each hit by the ball costs a life and plays effects, and at zero the block hides 0.15
 * s later and awards a point or a gem according to its sprite. MoveBallUp raises it 1.05 per turn
 * and starts game over above y 5. Components are cached lazily because Init, MoveBallUp or
 * DeactivateBall may run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpMovingBalls : MonoBehaviour
{
	Text livesDisplay;
	int lives;
	RectTransform thisR;

	void OnEnable () 
	{
	}

	public void Init(float xPos)
	{
		if(thisR==null)
		{
			thisR = GetComponent<RectTransform>();
			livesDisplay = transform.GetChild(0).GetComponent<Text>();
		}
		lives = Random.Range(1,7);
		livesDisplay.text = lives.ToString();
		thisR.position = new Vector2(xPos,-3f);
		this.gameObject.SetActive(true);
	}

	void OnCollisionEnter2D()
	{  
		// Any hit switches gravity on for the launch ball, which ResetBallPosition later turns
		// off.
		DropTheBallMain.Instance.ball.gravityScale=1;

		lives--;

		livesDisplay.text = lives.ToString();

		DropTheBallMain.Instance.collisionEffect.transform.position = this.transform.position;
		DropTheBallMain.Instance.collisionEffect.Emit(5);
		DropTheBallMain.Instance.PlayCollisonSound();



		Debug.Log("Zovi camera shake");

		// Only exactly 0 explodes; further hits during the 0.15 s delay push lives negative
		// without triggering it again.
		if(lives == 0)
		{
			Invoke("UnistKuglu",0.15f);
			DropTheBallMain.Instance.explosionEff.transform.position = this.transform.position;
			DropTheBallMain.Instance.explosionEff.Emit(17);
			DropTheBallMain.Instance.PlayExplSound();

			Debug.Log("EXPLODE");
		}
	}

	void UnistKuglu()
	{
		gameObject.SetActive(false);
		thisR.position = new Vector2(0,-10f);
		// Checks the sprite by reference against gemSprite, which GenerateBalls or StartGame
		// assigned.
		if(GetComponent<Image>().sprite != DropTheBallMain.Instance.gemSprite)
		{
			DropTheBallMain.Instance.AddScrore();
		}
		else
		{
			DropTheBallMain.Instance.AddOneGem();
		}
		Debug.Log("Destroy");
	}

	public void MoveBallUp()
	{
		if (this.gameObject.activeSelf) 
		{
			if(thisR == null)
			{
				thisR = GetComponent<RectTransform>();
				livesDisplay = transform.GetChild(0).GetComponent<Text>();
			}
			// From -3, the eighth step reaches 5.4, the first value above 5, so game over comes on
			// the eighth rise.
			thisR.position= new Vector2(thisR.position.x,thisR.position.y+1.05f);

			if(thisR.position.y > 5f)
			{
				// Puts the marker at this ball's centre and moves the ball under gameMenu;
				// DeactiateBalls later moves both back.
				DropTheBallMain.s_gameOverX.SetParent(this.transform);
				DropTheBallMain.s_gameOverX.anchoredPosition = Vector2.zero;
				DropTheBallMain.s_gameOverX.gameObject.SetActive(true);
				transform.SetParent(DropTheBallMain.Instance.gameMenu.transform);
				DropTheBallMain.Instance.GameOver();
			}
		}
	}

	public void DeactivateBall()
	{
		if(thisR==null)
		{
			thisR = GetComponent<RectTransform>();
			livesDisplay = transform.GetChild(0).GetComponent<Text>();
		}
		this.gameObject.SetActive(false);
		// Parks the block at y -10, below the play area.
		thisR.position = new Vector2(0,-10);
	}
}
