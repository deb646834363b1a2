using UnityEngine;

/// <summary>
/// Other scripts request a vibration by setting the flag; Update sends it to Android once per
/// request.
/// </summary>
public class androidOps : MonoBehaviour {
	public static bool vibracija;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (vibracija)
			Vibracija ();
	}

	void Vibracija(){

		// The flag is cleared before the call, so requests arriving within one frame merge into a
		// single vibration.
		vibracija = false;

		if (!Application.isEditor) {
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
		jo.Call ("Vibracija", string.Empty);
		}
		}
	}
}
