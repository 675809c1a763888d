using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NXFacebook : MonoBehaviour
{
	#region members
	private static bool IsFriendsInfoLoaded = false;
	
	private static bool IsAuthenticated = false;
	
	private static bool IsUserInfoLoaded = false;
	
	private bool m_likeAfterLogin = false;
	
	private string m_likeIDAfterLogin = String.Empty;
	
	private bool m_postScoreAfterLogin = false;
	
	private bool m_postHighScoreAfterLogin = false;
	
	private float m_score = 0f;
	
	private float m_highScore = 0f;
	
	private bool m_isAnyFacebookDialogOpen = false;
	
	private string statusMessage = "App do not have permission to use your facebook account, press the button to auntificate";
	#endregion
	#region API
	public bool GetIsFacebookDialogOpen()
	{
		return m_isAnyFacebookDialogOpen;
	}
	
	private void Start()
	{
		Debug.Log("__ FB Start");
		DontDestroyOnLoad(this);
	}
	
	public void LoginUser()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}
		
		if (!IsAuthenticated)
		{
#if UNITY_ANDROID
			Debug.Log("__FB: LoginUser");
			Singletone<SPFacebook>.instance.Login("email,publish_actions");
			statusMessage = "Log in...";
#endif
			Debug.Log("FB Busy: LoginUser");
			TriggerFacebookIsBusy();
			
			Debug.Log("__  FB leaving LoginUser");
		}
		else
		{
			// Already logged in: no login is asked, so the pending like or post is done now.
			OnAuth();
		}
	}
	
	public void LoginUserAndLike(string likeID)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		m_likeAfterLogin = true;
		m_likeIDAfterLogin = likeID;
		Debug.Log("FB Busy: LoginUserAndLike");
		TriggerFacebookIsBusy();
		LoginUser();
		Debug.Log("__ Leaving LoginUserAndLike");
	}
	
	public void Logout()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		Debug.Log("__FB: logout1");
		if (IsAuthenticated)
		{
			Debug.Log("__FB: Logout");
#if UNITY_ANDROID
			Singletone<SPFacebook>.instance.Logout();
			MyGlobalSettings.m_faceBookIsLoggedIn = false;
			IsAuthenticated = false;
#endif
		}
	}
	
	public void PostScore(float score)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			Debug.Log("FB Busy: PostScore");
			TriggerFacebookIsBusy();
			Singletone<SPFacebook>.instance.Post(String.Empty, "https://play.google.com/store/apps/details?id=com.example.game", "I didn't crash for " + score.ToString("n2") + " seconds in Crashonator! https://play.google.com/store/apps/details?id=com.example.game", "New score!", "Awwwwwww yeah!", String.Empty, String.Empty, String.Empty, String.Empty);
			statusMessage = "Positng..";
#endif
		}
		else
		{
			statusMessage = "cant post message, not logged in..";
		}
	}
	
	public void PostHighScore(float score)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			Debug.Log("FB Busy: PostHighScore");
			TriggerFacebookIsBusy();
			Singletone<SPFacebook>.instance.Post(String.Empty, "https://play.google.com/store/apps/details?id=com.example.game", "Beat my previous top score in Crashonator -> I didn't crash for " + score.ToString("n2") + " seconds! https://play.google.com/store/apps/details?id=com.example.game", "New high score!", "Awwwwwww yeah!", String.Empty, String.Empty, String.Empty, String.Empty);
			statusMessage = "Positng..";
#endif
		}
		else
		{
			statusMessage = "cant post message, not logged in..";
		}
	}
	
	public void LoginAndPostScore(float score)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		m_score = score;
		m_postScoreAfterLogin = true;
		LoginUser();
	}
	
	public void LoginAndPostHighScore(float score)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		m_highScore = score;
		m_postHighScoreAfterLogin = true;
		LoginUser();
	}
	
	public void PostScreenShot()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			StartCoroutine(PostScreenshot());
			
			statusMessage = "Positng..";
#endif
		}
		else
		{
			statusMessage = "cant post screenshot, not logged in..";
		}
	}
	
	public void InviteFriendsToApp()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			Debug.Log("FB Busy: InviteFriendsToApp");
			TriggerFacebookIsBusy();
			
			statusMessage = "Inviting friends..";
#endif
		}
		else
		{
			statusMessage = "cant invite friends message, not logged in..";
		}
	}
	
	public Texture2D GetProfileImage()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return null;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			if (Singletone<SPFacebook>.instance.userInfo != null && Singletone<SPFacebook>.instance.userInfo.GetProfileImage(FacebookProfileImageSize.large) != null)
			{
				return Singletone<SPFacebook>.instance.userInfo.GetProfileImage(FacebookProfileImageSize.large);
			}
#endif
		}
		else
		{
			statusMessage = "cant get profile image, not logged in..";
		}
		return null;
	}
	
	public FacebookUserInfo GetUserInfo()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return null;
		}		
		
		if (IsAuthenticated)
		{
#if UNITY_ANDROID
			return Singletone<SPFacebook>.instance.userInfo;			
#endif
		}
		statusMessage = "cant get user info, not logged in..";
		return null;
	}
	
	public void Like(string likeID)
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		if (MyGlobalSettings.m_faceBookIsLoggedIn)
		{
#if UNITY_ANDROID
			Debug.Log("___ FB Like triggered...");
			Application.OpenURL("https://www.facebook.com/example.game.page");
			Debug.Log("FB Busy: Like");
			TriggerFacebookIsBusy();
			FB.API(likeID + "/likes", Facebook.HttpMethod.POST, delegate(FBResult r)
			       {
				Debug.Log("___ FB Like Result: " + r.Text);
				Debug.Log("FB End Busy: Like");
				EndFacebookIsBusy();
			}, null);           
#endif
		}
	}
	#endregion
	#region MonoBehaviour
	void Awake ()
	{
		Debug.Log("__ FB Awake");
		if (MyGlobalSettings.m_facebook == null && InternetConnectionChecker.IsConnected())
		{
#if UNITY_ANDROID
			// initilizate facebook sdk
			Singletone<SPFacebook>.instance.Init();
            
			MyGlobalSettings.m_facebook = this;
			
			// this method will be invoked whenever the sdk finished with his initialization process
			Singletone<SPFacebook>.instance.addEventListener("facebook_inited", OnInit);
			
			// this method will be invoked after a successfull authentication
			Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", OnAuth);
			
			// this method will be invoked when the authentication process was unsuccessfull
			Singletone<SPFacebook>.instance.addEventListener("authentication_failed", OnAuthFailed);
			
			// this method will be invoked after the user data was loaded
			Singletone<SPFacebook>.instance.addEventListener("user_data_loaded", OnUserDataLoaded);
			
			// this method will be invoked when an error occured during the user data retrieval process
			Singletone<SPFacebook>.instance.addEventListener("user_data_failed_to_load", OnUserDataLoadFailed);
			
			// this method will be invoked after the friends data was loaded
			Singletone<SPFacebook>.instance.addEventListener("friends_data_loaded", OnFriendsDataLoaded);
			
			// this method will be invoked when an error occured during the friends data retrieval process
			Singletone<SPFacebook>.instance.addEventListener("friends_failed_to_load", OnFriendDataLoadFailed);
			
			// this method will be invoked when the post request failed
			Singletone<SPFacebook>.instance.addEventListener("post_failed", OnPostFailed);
			
			// this method will be invoked when the post request succeeded
			Singletone<SPFacebook>.instance.addEventListener("post_succeeded", OnPost);
			
			Singletone<SPFacebook>.instance.addEventListener("invite_friends_toapp_succeeded", OnInviteFriendsToAppSucceeded);
			
			Singletone<SPFacebook>.instance.addEventListener("invite_friends_toapp_failed", OnInviteFriendsToAppFailed);

			Singletone<SPFacebook>.instance.addEventListener("game_focus_changed", OnFocusChanged);
#endif
			statusMessage = "initializing Facebook";	
		}
	}
	
	void OnGUI()
	{
	}
	
	void Update()
	{
		if (MyGlobalSettings.m_facebook == null && InternetConnectionChecker.IsConnected())
		{
			Awake();
		}
		
		if (m_isAnyFacebookDialogOpen && m_timeSinceDialogWasOpened >= 0f)
		{
			m_timeSinceDialogWasOpened -= Time.deltaTime;
			if (m_timeSinceDialogWasOpened < 0f)
			{
				m_timeSinceDialogWasOpened = -1f;
				m_isAnyFacebookDialogOpen = false;
			}
		}
	}
	
	private float m_timeSinceDialogWasOpened = -1f;
	
	private void TriggerFacebookIsBusy()
	{
		m_timeSinceDialogWasOpened = 7f;
		m_isAnyFacebookDialogOpen = true;
	}
	
	private void EndFacebookIsBusy()
	{
		m_isAnyFacebookDialogOpen = false;
		m_timeSinceDialogWasOpened = -1f;
	}
	#endregion
	#region Handler
	private void OnFocusChanged(CEvent e)
	{
		bool val = (Boolean)e.data;
		if (!val)
		{
			Debug.Log("_______FB: Time scale: 0");
			Debug.Log("FB Busy: OnFocusChanged");
			TriggerFacebookIsBusy();
			Time.timeScale = 0;
		}
		else
		{
			Debug.Log("_______FB: Time scale: 1");
			Debug.Log("FB End Busy: OnFocusChanged");
			EndFacebookIsBusy();
			Time.timeScale = 1;
		}
	}
	
	private void OnUserDataLoadFailed()
	{
		statusMessage = "Opps, user data load failed, something was wrong";
		Debug.Log("Opps, user data load failed, something was wrong");
		PopupMessage.AddPopupMessage("Oops, can't load your FB info, try later", 2f);
		Debug.Log("FB End Busy: OnUserDataLoadFailed");
		EndFacebookIsBusy();
	}
	
	private void OnUserDataLoaded()
	{
		Debug.Log("__FB: OnUserDataLoaded");
		
		statusMessage = "User data loaded";
		
		IsUserInfoLoaded = true;
#if UNITY_ANDROID
		Singletone<SPFacebook>.instance.userInfo.LoadProfileImage(FacebookProfileImageSize.large);	
#endif
		Debug.Log("FB End Busy: OnUserDataLoaded");
		EndFacebookIsBusy();
	}
	
	private void OnFriendDataLoadFailed()
	{
		statusMessage = "Opps, friends data load failed, something was wrong";
		Debug.Log("Opps, friends data load failed, something was wrong");
		PopupMessage.AddPopupMessage("Oops, can't load your FB friends, try later", 2f);
		Debug.Log("FB End Busy: OnFriendDataLoadFailed");
		EndFacebookIsBusy();
	}
	
	private void OnFriendsDataLoaded()
	{
		Debug.Log("__FB: OnFriendsDataLoaded");
		
		statusMessage = "Friends data loaded";
#if UNITY_ANDROID
		foreach (FacebookUserInfo fui in Singletone<SPFacebook>.instance.friendsList)
		{
			fui.LoadProfileImage(FacebookProfileImageSize.square);	
		}
#endif
		IsFriendsInfoLoaded = true;
		Debug.Log("FB End Busy: OnFriendsDataLoaded");
		EndFacebookIsBusy();
	}

	private void OnInit()
	{
		MyGlobalSettings.m_facebook = this;
		
		Debug.Log("__FB: OnInit, is logged in: " + Singletone<SPFacebook>.instance.IsLoggedIn);
#if UNITY_ANDROID
		if (Singletone<SPFacebook>.instance.IsLoggedIn)
		{
			OnAuth();
		}
		else
		{
			Debug.Log("FB End Busy: OnInit");
			EndFacebookIsBusy();
		}
#endif
	}

	private void OnAuth() 
	{
		Debug.Log("__FB: OnAuth");
		
		MyGlobalSettings.m_faceBookIsLoggedIn = true;
		
		IsAuthenticated = true;
		
		statusMessage = "user Login -> ok";
#if UNITY_ANDROID
		Singletone<SPFacebook>.instance.LoadUserData();	
#endif
		
		statusMessage = "Loadin user data..";
		
		// The login is over; a like or post below marks Facebook busy again until it answers.
		Debug.Log("FB End Busy: OnAuth");
		EndFacebookIsBusy();
		
		if (m_likeAfterLogin)
		{
			Like(m_likeIDAfterLogin);
			m_likeAfterLogin = false;
		}
		
		if (m_postScoreAfterLogin)
		{
			m_postScoreAfterLogin = false;
			PostScore(m_score);
		}
		if (m_postHighScoreAfterLogin)
		{
			m_postHighScoreAfterLogin = false;
			PostHighScore(m_highScore);
		}
		
		m_likeAfterLogin = false;
		m_likeIDAfterLogin = System.String.Empty;
	}
	
	private void OnAuthFailed(CEvent e) 
	{
		#if UNITY_ANDROID
		FBResult result = e.data as FBResult;
		Debug.Log("__FB: OnAuthFailed:" + result.Error + ", " + e.ToString() + ", " + result.Text);
		statusMessage = "Auth Failed: " + result.Error;
		#endif
		PopupMessage.AddPopupMessage("Oops, FB login failed, are you connected to internet?", 2f);
		
		IsAuthenticated = false;
		
		m_likeAfterLogin = false;
		m_likeIDAfterLogin = System.String.Empty;
		Debug.Log("FB End Busy: OnAuthFailed");
		EndFacebookIsBusy();
	}
	
	private void OnPost(CEvent e) 
	{
		Debug.Log("__FB: OnPost");
		#if UNITY_ANDROID
		FBResult result = e.data as FBResult;
		Debug.Log(result.Text);	
		#endif

		statusMessage = "Posting complete";
		Debug.Log("FB End Busy: OnPost");
		EndFacebookIsBusy();
	}
	
	private void OnPostFailed(CEvent e) 
	{
		Debug.Log("__FB: OnPostFailed");
		#if UNITY_ANDROID
		FBResult result = e.data as FBResult;
		if (result != null)
		{
			Debug.Log(result.Error);	
		}
		#endif
		statusMessage = "Opps, post failed, something was wrong";
		Debug.Log("Opps, post failed, something was wrong");
		PopupMessage.AddPopupMessage("Oops, FB post failed", 2f);
		Debug.Log("FB End Busy: OnPostFailed");
		EndFacebookIsBusy();
	}
	
	private void OnInviteFriendsToAppSucceeded(CEvent e) 
	{
		Debug.Log("__FB: OnInviteFriendsToAppSucceeded");
		#if UNITY_ANDROID
		FBResult result = e.data as FBResult;
		if (result != null)
		{
			Debug.Log(result.Error);	
		}
		#endif
		statusMessage = "Invited friends";
		Debug.Log("FB End Busy: OnInviteFriendsToAppSucceeded");
		EndFacebookIsBusy();
	}
	
	private void OnInviteFriendsToAppFailed(CEvent e) 
	{
		Debug.Log("__FB: OnInviteFriendsToAppFailed");
		#if UNITY_ANDROID
		FBResult result = e.data as FBResult;
		if (result != null)
		{
			Debug.Log(result.Error);	
		}
		#endif
		statusMessage = "Oops, can't invite friends, something was wrong";
		PopupMessage.AddPopupMessage("Oops, can't invite friends, something went wrong", 2f);
		Debug.Log("FB End Busy: OnInviteFriendsToAppFailed");
		EndFacebookIsBusy();
	}
	
	private IEnumerator PostScreenshot()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			yield break;
		}
		
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		#if UNITY_ANDROID
		Singletone<SPFacebook>.instance.PostImage("My app ScreehShot", tex);	
		#endif
		Destroy(tex);
		
		Debug.Log("FB End Busy: PostScreenshot");
		EndFacebookIsBusy();
	}
	
	private void LogOut()
	{
		if (MyGlobalSettings.m_facebook == null)
		{
			InternetConnectionChecker.CheckForConnectionInShorterTimePeriod();
			return;
		}		
		
		Debug.Log("__FB: LogOut");
		IsUserInfoLoaded = false;
		IsAuthenticated = false;
		#if UNITY_ANDROID
		Singletone<SPFacebook>.instance.Logout();
		#endif
		Debug.Log("FB End Busy: LogOut");
		EndFacebookIsBusy();
	}
	#endregion
}
