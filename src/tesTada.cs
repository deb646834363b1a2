/*
 * Draws repeating spirals of pointObject copies. Start launches testada3, which waits 1.5 s and
 * places points along spiralNumber arms, one point per frame. It then waits again and restarts
 * itself, so the pattern repeats without end.
 */
using UnityEngine;
using System.Collections;

public class tesTada : MonoBehaviour {

	public GameObject pointObject;
	public Transform prefab;
	public Rigidbody projectile;

	int spiralNumber = 10;
	float pointDistance = 0.5f;
	float spiralLength = 25;

	void Start () {
		StartCoroutine ("testada3");
	}
	
	void Update () {
		
	}

	IEnumerator testada () {
		for(int i=0; i<10; i++)
		{
				yield return new WaitForSeconds(0.5f);
				Instantiate(prefab, new Vector3(i*0.01f, i*0.01f, 0), Quaternion.identity);		
		}
					
	}

		IEnumerator testada2 () {
		for(int i=0; i<4; i++)
		{
			for(int j=0; j<2; j++)
			{			
				for(int k=i*5; k<(i+1)*5; k++)
					{	
						yield return new WaitForSeconds(0.25f);
						Instantiate(prefab, new Vector3(j,i,k), Quaternion.identity);		
					}
			}
		}
					
	}



	IEnumerator testada3 () {
		yield return new WaitForSeconds(1.5f);
		float armAngle = 360;
		for(int arm=0; arm<spiralNumber; arm++)
		{			
			
			pointDistance = 0;

			for(int point=0; point<spiralLength; point++)
			{			
				Vector2 spiralPos;	
				// Radius and angle both grow with pointDistance, in radians plus the arm offset;
				// the first point of every arm, at distance 0, lands on the origin.
				spiralPos.x = pointDistance * Mathf.Cos(pointDistance + armAngle);
				spiralPos.y = pointDistance * Mathf.Sin(pointDistance + armAngle);

				Instantiate (pointObject, new Vector3 (spiralPos.x, spiralPos.y, 0), Quaternion.identity);

				pointDistance += 0.5f;

			yield return null;
			}
			// Adds 0.2π radians per arm, so the ten arms are spread evenly around a full turn.
			armAngle += 2f / spiralNumber * Mathf.PI;
			pointDistance = 5.5f;
		}

		yield return new WaitForSeconds(1.5f);
		// Nothing here destroys earlier points, so each cycle adds 10 × 25 = 250 more objects.
		StartCoroutine ("testada3");
					
	}

}
