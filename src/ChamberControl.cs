/*
 * Spins a chamber around the x axis to follow the shared count control6.brojMetaka, aiming at 36
 * degrees per round whenever that count changes. Start first runs a quick spin-up that adds 36
 * degrees every 0.018 seconds and then resets the angle to 0.
 */
using UnityEngine;
using System.Collections;

public class ChamberControl : MonoBehaviour {

    public float spinFloat;
    public float rotateFloat = 0.099f;
    int test;
	void Start () {
        test = control6.brojMetaka;
        StartCoroutine("starting");
	}
	
	// Update is called once per frame
	void Update () {
        if (test != control6.brojMetaka)
        {
            StartCoroutine("test1");
            test = control6.brojMetaka;
        }
        rotateChamber();
	}
    public void rotateChamber()
    {
        Quaternion target = Quaternion.AngleAxis(spinFloat, Vector3.right);
        // A fixed fraction of 0.099 closes about a tenth of the remaining angle each frame, so the
        // turn eases out as it nears the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, target, rotateFloat);
    }
    IEnumerator test1()
    {
        spinFloat = 36 * control6.brojMetaka;    

        yield return new WaitForSeconds(.2f);
    }

    IEnumerator starting()
    {
        rotateFloat = 0.099f;
        for (int i = 0; i < 30; i++) 
        {
            if (spinFloat < 360) 
            {
                spinFloat = spinFloat + 36;
                yield return new WaitForSeconds (.018f);
            } 
            else
            {
                spinFloat = 0;
            }

        }
        spinFloat = 0;
    }
}
