/*
 * Static wrappers reach the current Android activity through UnityPlayer and call a named Java
 * method on it with one string argument. They cover banners, interstitials, rewarded video and
 * event logging. Each wrapper skips the Java call when running in the editor. Two static flags
 * hold rewarded-video state: ShowRewardVideo clears both, and the instance methods
 * IzAS_statusRewardVideo and IzAS_OdgledaoVideo set them back to true. Callers therefore read the
 * flags after a show to learn availability and completion.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

    /// <summary>
    /// Set to true only by IzAS_statusRewardVideo and cleared by ShowRewardVideo.
    /// CheckIfVideoAvailable itself never changes it.
    /// </summary>
    public static bool isVideoAvailable;
    /// <summary>
    /// Cleared at the start of ShowRewardVideo and set only by IzAS_OdgledaoVideo, so true after a
    /// show means that method ran since the show began.
    /// </summary>
    public static bool didFinishWatchingVideo;
	
	public static void ShowBanner ()
	{

		if (!Application.isEditor)
		{
			// The activity comes from UnityPlayer's static currentActivity field. Both using
			// blocks dispose the Java references after the single call.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowBanner", string.Empty);
				}
			}
		}

	}

    public static void HideBanner()
    {
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("HideBanner", string.Empty);
                }
            }
        }
    }

    public static void CheckIfVideoAvailable()
    {
        // Proveri da li je video spreman za prikaz
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ImaLiVideoReward", string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the static wrappers, this must be invoked on an AdManager component instance.
    /// </summary>
    public void IzAS_statusRewardVideo()
    {
        isVideoAvailable = true;
    }

    public static void ShowRewardVideo()
    {
        // Both flags are reset before the Java call, so a true left over from an earlier video
        // can't be read as this video's result. In the editor they simply stay false.
        isVideoAvailable = false;
        didFinishWatchingVideo = false;
        // Prikazi video
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowRewardVide0", string.Empty);
                }
            }
        }
    }

    public static void ShowFirstStartInterstitial()
    {
        if (!Application.isEditor)
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Eclipse_Reklame_FirstStart", string.Empty);
                }
            }
        }
    }

    public static void ShowInterstitial()
	{

		if (!Application.isEditor)
		{

			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("Eclipse_Reklame", string.Empty);
				}
			}
		}


	}

	public static void FlurrySingle(string _event)
	{
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("callFlurry_single", _event);
				}
			}
		}
	}

	public static void FlurryStackedEvent(string _eventName, string _event)
	{
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// Name and event are joined into one string with "***" between them. For
					// example, ("MG_All_Starts", "BallJump") sends "MG_All_Starts***BallJump".
					jo.Call("callFlurry", _eventName + "***" + _event);
				}
			}
		}
	}

	public void IzAS_OdgledaoVideo()
	{
		didFinishWatchingVideo = true;
	}
}
