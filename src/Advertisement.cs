/*
 * Forwards ad, app-rating and event-logging calls from Unity to the Android activity, reached
 * through a lazily created Instance that lives across scene loads. The Instance getter builds the
 * host GameObject, fetches the activity reference and hides the rectangular ad before returning,
 * so every other method can call straight into the activity by method name. Interstitials are
 * throttled by a timer that a granted reward also restarts.
 */
using System.Xml.Serialization;
using UnityEngine;
 
/// <summary>
/// Advertisement. sdk
/// </summary>
public class Advertisement : MonoBehaviour {

	public AndroidJavaClass jc ;
	public AndroidJavaObject currentActivity;
	private const int FULLSCREENAD_DURATION = 50;
	

	#region singleton
	private Advertisement(){}
	
	private static readonly object syncObject = new object(); //线程安全
	/// <summary>
	/// Checks twice around the lock so only one host object is made; CreateAdmob must run before
	/// HideRectAdmob because the hide call needs currentActivity already set.
	/// </summary>
	public static Advertisement Instance
	{
		get
		{
			if (advertisement == null)
			{
				lock (syncObject)
				{
					if (advertisement == null)
					{ 
						GameObject go = new GameObject("Advertisement");//创建gameObject并挂载脚本
						advertisement = go.AddComponent<Advertisement>();
						advertisement.CreateAdmob();
						advertisement.HideRectAdmob();
						DontDestroyOnLoad(go);//控制使gameObject不被销毁
					}
				}
			}
			return advertisement;
		}
	}
	#endregion

	#region 创建
	public void CreateAdmob()
	{
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	#endregion
	
	
	
	#region 展示
	public void ShowInterstitial()
	{
		_fullScreenAD_Duration = Time.realtimeSinceStartup - _lastFullScreenADPlayTime;
		// The first interstitial skips the wait, and later ones need 50 seconds since the last.
		// For example, if the last was shown at 100 s, a call at 130.7 s gives 30.7 and is
		// skipped, while a call at 150.2 s shows the ad and stores 150.
		if (_isFirstPlayFullScreenAD || _fullScreenAD_Duration >= FULLSCREENAD_DURATION) {
			_isFirstPlayFullScreenAD = false;
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
			currentActivity.Call ("interShowInterstitial"); 
		}
	}
	
	public void ShowRewardedVideo()
	{
		// Clears the first-play exemption, so the next interstitial must pass the 50-second check.
		_isFirstPlayFullScreenAD = false;
		currentActivity.Call ("interShowRewardedVideo"); 
	}

	public void ShowAdmobBar ()
	{
		currentActivity.Call ("internalShowAdmob"); 
	}
	
	public void HideAdmobBar ()
	{
		currentActivity.Call ("internalHideAdmob"); 
	}
	
	public void ShowRectAdmob ()
	{
		currentActivity.Call ("internalShowAdmobRect"); 
	}
	
	public void HideRectAdmob ()
	{
		currentActivity.Call ("internalHideAdmobRect"); 
	}

	public void ShowAppRate ()
	{
		currentActivity.Call ("internalShowApp"); 
	}
	#endregion

	#region 统计
	
	public void FlurryLogEvent (int index)
	{
		currentActivity.Call ("internalflurrylogeventClickItem",index);
	}
	#endregion
	
	public delegate void rewardDelegate(string message);
	public rewardDelegate GetReward; //定义委托

	private static Advertisement advertisement;
	private float _fullScreenAD_Duration;
	private int _lastFullScreenADPlayTime;
	private bool _isFirstPlayFullScreenAD = true;
	
	public void UpdateReward (string message)
	{
		// The interstitial timer restarts only when a handler is attached.
		if (GetReward!=null) {
			GetReward (message);
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
		}
	}

}
