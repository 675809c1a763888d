using UnityEngine;
using System.Collections;

public class NXTwitter : MonoBehaviour
{
	#region inspector
	public GUIStyle style;	
	public GUIStyle style2;
	#endregion
	#region members
	private static bool IsUserInfoLoaded = false;
	
	private static bool IsAuthenticated = false;
	
	private static string TWITTER_CONSUMER_KEY = "TWITTER_CONSUMER_KEY_PLACEHOLDER";
	
	private static string TWITTER_CONSUMER_SECRET = "TWITTER_CONSUMER_SECRET_PLACEHOLDER";
	
	private bool m_postScoreWithLogin = false;
	
	private bool m_postHighScoreWithLogin = false;
	
	private float m_highScore = 0f;
	
	private float m_score = 0f;
	#endregion
	#region API
	public void DoLogin()
	{	
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		Debug.Log("___ Twitter: DoLogin()");
		if (!IsAuthenticated)
		{
#if UNITY_ANDROID
			SPTwitter.AuthificateUser();
#endif
			m_timeSinceLoginButtonPressed = 5f;
		}
		else
		{
			// Already logged in: no login is asked, so the pending post is done now.
			OnAuth();
		}
	}
	
	public void Logout()
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			SPTwitter.LogOut();
			MyGlobalSettings.m_twitterIsLoggedIn = false;
			IsAuthenticated = false;
			IsUserInfoLoaded = false;
#endif
		}
	}
	
	public void PostScore(float score)
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
#if UNITY_ANDROID
		SPTwitter.Post("I didn't crash for " + score.ToString("n2") + " seconds in Crashonator! https://play.google.com/store/apps/details?id=com.example.game");
#endif
	}
	
	public void PostHighScore(float score)
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
#if UNITY_ANDROID
		SPTwitter.Post("Beat my previous top score in Crashonator -> kept my concetration for " + score.ToString("n2") + " seconds! https://play.google.com/store/apps/details?id=com.example.game");
#endif
	}
	
	public void LoginAndPostScore(float score)
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		m_score = score;
		m_postScoreWithLogin = true;
		DoLogin();
	}
	
	public void LoginAndPostHighScore(float score)
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		m_highScore = score;
		m_postHighScoreWithLogin = true;
		DoLogin();
	}
	
	public TwitterUserInfo GetUserInfo()
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return null;
		}		
		
		if (IsAuthenticated && SPTwitter.twitter.userInfo != null)
		{
			return SPTwitter.twitter.userInfo;
		}
		else
		{
			return null;
		}
	}
	
	public Texture2D GetProfileImage()
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return null;
		}		
		
		if (IsAuthenticated && SPTwitter.twitter.userInfo != null)
		{
			return SPTwitter.twitter.userInfo.profile_image;
		}
		else
		{
			return null;
		}
	}
	#endregion
	#region MonoBehaviour
	private void OnLevelWasLoaded(int level)
	{
		Awake();
	}
    
	private void Awake()
	{
		if (MyGlobalSettings.m_twitter == null && InternetConnectionChecker.IsConnected())
		{
			Debug.Log("___ TW: Init");
#if UNITY_ANDROID
			SPTwitter.Init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);
			MyGlobalSettings.m_twitter = this;
			
			// this method will be invoked after a successfull authentication
			SPTwitter.twitter.addEventListener("authentication_succeeded", OnAuth);
			
			// this method will be invoked whenever the sdk finished with his initialization process
			SPTwitter.twitter.addEventListener("twitter_inited", OnInit);
			
			// this method will be invoked when the post request succeeded
			SPTwitter.twitter.addEventListener("post_succeeded", OnPost);
			
			// this method will be invoked when the post request failed
			SPTwitter.twitter.addEventListener("post_failed", OnPostFailed);
			
			// this method will be invoked after the user data was loaded
			SPTwitter.twitter.addEventListener("user_data_loaded", OnUserDataLoaded);
			
			// this method will be invoked when an error occured during the user data retrieval process
			SPTwitter.twitter.addEventListener("user_data_failed_to_load", OnUserDataLoadFailed);
#endif
		}
	}

	private void Start()
	{
		DontDestroyOnLoad(this);
	}
	
	private void OnGUI()
	{
	}
	
	private float m_timeSinceLoginButtonPressed = -1f;
	
	private void Update()
	{
		if (m_timeSinceLoginButtonPressed >= 0f)
		{
			m_timeSinceLoginButtonPressed -= Time.deltaTime;
		
			if (m_timeSinceLoginButtonPressed <= 0f)
			{
				PopupMessage.AddPopupMessage("Twitter: can't login, are you connect to internet?", 4f);
				m_timeSinceLoginButtonPressed = -1f;
			}
		}
		
		if (MyGlobalSettings.m_twitter == null && InternetConnectionChecker.IsConnected())
		{
			Awake();
		}
	}
	#endregion
	#region Handler
		#region Twitter
	private void OnUserDataLoadFailed()
	{	
		Debug.Log("Opps, user data load failed, something was wrong");
	}
	
	private void OnUserDataLoaded()
	{	
		IsUserInfoLoaded = true;
#if UNITY_ANDROID
		SPTwitter.twitter.userInfo.LoadProfileImage();
		SPTwitter.twitter.userInfo.LoadBackgroundImage();
#endif
		Debug.Log("____ Twitter: OnUserDataLoaded");
	}

	private void OnPost() 
	{
		Debug.Log("Congrats, you just postet something to twitter");
	}

	private void OnPostFailed() 
	{
		Debug.Log("Opps, post failed, something was wrong");
	}

	private void OnInit()
	{
		MyGlobalSettings.m_twitter = this;
		Debug.Log("____ Twitter: OnInit");
		if (SPTwitter.twitter.IsAuthed)
		{
			OnAuth();
		}
	}

	private void OnAuth() 
	{	
		IsAuthenticated = true;
		
		m_timeSinceLoginButtonPressed = -1f;
		
		Debug.Log("____ Twitter: OnAuth: is logged in");
		MyGlobalSettings.m_twitterIsLoggedIn = true;
		SPTwitter.LoadUserData();	
		if (m_postScoreWithLogin)
		{
			m_postScoreWithLogin = false;
			PostScore(m_score);
		}
		if (m_postHighScoreWithLogin)
		{
			m_postHighScoreWithLogin = false;
			PostHighScore(m_highScore);
		}
	}
		#endregion
		#region private
	private IEnumerator PostScreenshotInternal()
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			yield break;
		}
        
		Debug.Log("____ Twitter: PostScreenshotInternal");
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		#if UNITY_ANDROID
		SPTwitter.Post("My app ScreehShot", tex);	
		#endif
		Destroy(tex);
	}
	
	private void LogOut()
	{
		if (MyGlobalSettings.m_twitter == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		IsUserInfoLoaded = false;
		MyGlobalSettings.m_twitterIsLoggedIn = false;
		IsAuthenticated = false;
		#if UNITY_ANDROID
		SPTwitter.LogOut();
		#endif
		Debug.Log("____ Twitter: LogOut");
	}
		#endregion
	#endregion
}
