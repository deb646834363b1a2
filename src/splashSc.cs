using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class splashSc : MonoBehaviour
{
	public GameObject ShareObj;
  public  GameObject MoreObj;
   public  GameObject RateObj;
    
	Animator thisAnim;
	
	
	void Start () 
	{
		thisAnim = GetComponent<Animator>();
		
		GameObject hexParticleEmitter = GameObject.Find("HexParticle");
		hexParticleEmitter.GetComponent<ParticleSystem>().enableEmission = false;
		
		GameObject hexParticle = GameObject.Find("hex");
		hexParticle.GetComponent<ParticleSystem>().playbackSpeed = 1;
		hexParticle.GetComponent<ParticleSystem>().enableEmission = true;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
			if (Input.GetMouseButtonDown(0))
			 {
					 Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					 RaycastHit hit;
					 if (Physics.Raycast(ray, out hit))
						{
							
							if (hit.collider.gameObject.name == ShareObj.name)
						   {
								
						   	GetComponent<AudioSource>().Play();
							#if UNITY_ANDROID   
							if( !Application.isEditor ){
							using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
							{
							jo.Call("Share",string.Empty);
							}
							}
							#endif

						   }
						   
						   if (hit.collider.gameObject.name == RateObj.name)
						   {
							
								GetComponent<AudioSource>().Play();
							#if UNITY_ANDROID      
							if( !Application.isEditor )
							{
							using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
							{
							jo.Call("Rate",string.Empty);
							}
							}
							#endif
							
						   }
						   
						   if (hit.collider.gameObject.name == MoreObj.name)
						   {

						   	GetComponent<AudioSource>().Play();
							#if UNITY_ANDROID     
							if( !Application.isEditor )
							{
							using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
							{
							jo.Call("More",string.Empty);
							}
							}
							#endif
							
						   }
					 }
			 }
		
	}
	
	
	void OnMouseUp () 
	{
		GameObject hexParticle = GameObject.Find("hex");
		hexParticle.GetComponent<ParticleSystem>().playbackSpeed = 8;
		hexParticle.GetComponent<ParticleSystem>().enableEmission = false;
		
		StartCoroutine("wait");
		GetComponent<AudioSource>().Play();
	}
	
	
	IEnumerator wait () 
	{
		thisAnim.Play("splashExit");
		
		yield return new WaitForSeconds(1f);
		
		_TheGame.MenuInt = 1;
		_TheGame.changeMenu = true;
		Destroy(gameObject);

	}
}
