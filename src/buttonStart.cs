/*
 * Handles a weapon-select button. It stores one more than menuHolderS.weaponPosition in
 * _TheGame.ToyInt and plays a click. After 0.3 seconds it flags _TheGame to switch to menu 2 and,
 * outside the editor, reports the chosen weapon number to the Android activity.
 */
using UnityEngine;

public class buttonStart : MonoBehaviour {

	public int thisToyInt;
	private int kojeOruzje;

	public void selectButton() 
	{
		_TheGame.ToyInt = menuHolderS.weaponPosition + 1;
		GetComponent<AudioSource>().Play ();
		kojeOruzje = menuHolderS.weaponPosition + 1;
		Invoke ("nextScene", .3f);

	}

	private void nextScene()
	{
		_TheGame.MenuInt = 2;
		_TheGame.changeMenu = true;
		Debug.Log ("kojeOruzje je  "+kojeOruzje);
		if(!Application.isEditor)
		{
			using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{	
					_activity.Call("callFlurry_single","Oruzje_klik: "+kojeOruzje);
				}	
			}	
		}
	}
}
