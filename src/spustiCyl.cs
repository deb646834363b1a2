/*
 * Toggles a chamber animation on mouse press: the raise clip plays when chamberDown is true and
 * the lower clip otherwise. A half-second lock drops extra clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spustiCyl : MonoBehaviour
{
  /// <summary>
  /// Static, so it is shared by all instances, and each instance's Start sets it back to true.
  /// </summary>
  public static bool chamberDown;
  
  
  Animation anim;
  AudioSource aud;
  
  
  bool animRun;
  
  
	void Start () 
	{
    anim = GetComponent<Animation>();
		aud = GetComponent<AudioSource>();
		
		chamberDown = true;
		animRun = false;
	}
	
	
	
	void OnMouseDown () 
	{
		if (animRun == false)
    {
    animRun = true;
    
    aud.Play();
    // Frees the lock after 0.5 s, whatever the clip's length.
    StartCoroutine("AnimrunFalse");
    
    if(chamberDown == true)
    {
    anim.Play("podignicil");
    chamberDown = false;
    }
    else
    {
    anim.Play("spusticilindar");
    chamberDown = true;
    }
    
    }
	}
	
	IEnumerator AnimrunFalse () 
	{
		yield return new WaitForSeconds(0.5f);
		
    animRun = false;
	}

}
