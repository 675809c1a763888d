// Stand-in for the social plug-in (SPFacebook, SPTwitter and their types; see README). Nothing
// is sent: sign-in succeeds for the account named by the environment variable
// STANDIN_FACEBOOK_ACCOUNT or STANDIN_TWITTER_ACCOUNT. With none, Facebook's login fails and
// Twitter's never answers. Posts are logged and succeed; profile images are blank textures.
// Every answer comes as an event on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public CEvent(string name, object data)
	{
		this.name = name;
		this.data = data;
	}

	public string name;
	public object data;

	public override string ToString() { return "CEvent " + name; }
}

public class EventDispatcher
{
	Dictionary<string, List<EventHandlerFunction>> m_listeners = new Dictionary<string, List<EventHandlerFunction>>();
	Dictionary<string, List<DataEventHandlerFunction>> m_dataListeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public void addEventListener(string eventName, EventHandlerFunction handler)
	{
		if (!m_listeners.ContainsKey(eventName))
			m_listeners[eventName] = new List<EventHandlerFunction>();
		m_listeners[eventName].Add(handler);
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (!m_dataListeners.ContainsKey(eventName))
			m_dataListeners[eventName] = new List<DataEventHandlerFunction>();
		m_dataListeners[eventName].Add(handler);
	}

	protected void dispatchLater(string eventName, object data)
	{
		StandInCallbacks.Later(delegate
		{
			if (m_listeners.ContainsKey(eventName))
				foreach (EventHandlerFunction handler in m_listeners[eventName])
					handler();
			if (m_dataListeners.ContainsKey(eventName))
				foreach (DataEventHandlerFunction handler in m_dataListeners[eventName])
					handler(new CEvent(eventName, data));
		});
	}

	protected static string account(string service)
	{
		string name = Environment.GetEnvironmentVariable("STANDIN_" + service + "_ACCOUNT");
		return string.IsNullOrEmpty(name) ? null : name;
	}
}

public class Singletone<T> where T : new()
{
	static T s_instance;

	public static T instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new T();
			return s_instance;
		}
	}
}

public class FacebookUserInfo
{
	Dictionary<FacebookProfileImageSize, Texture2D> m_images = new Dictionary<FacebookProfileImageSize, Texture2D>();

	public FacebookUserInfo(string name) { this.name = name; }

	public string name;

	public void LoadProfileImage(FacebookProfileImageSize size)
	{
		Texture2D image = new Texture2D(100, 100);
		image.name = name + " " + size + " profile image";
		m_images[size] = image;
	}

	public Texture2D GetProfileImage(FacebookProfileImageSize size)
	{
		Texture2D image;
		return m_images.TryGetValue(size, out image) ? image : null;
	}
}

public class SPFacebook : EventDispatcher
{
	string m_account;

	public bool IsLoggedIn { get { return m_account != null; } }
	public FacebookUserInfo userInfo;
	public List<FacebookUserInfo> friendsList = new List<FacebookUserInfo>();

	public void Init()
	{
		Debug.Log("facebook: init");
		dispatchLater("facebook_inited", null);
	}

	public void Login(string scopes)
	{
		Debug.Log("facebook: login asked for " + scopes);
		string name = account("FACEBOOK");
		if (name != null)
		{
			StandInCallbacks.Later(delegate { m_account = name; });
			dispatchLater("authentication_succeeded", null);
		}
		else
			dispatchLater("authentication_failed", new FBResult(string.Empty, "no account to sign in with"));
	}

	public void Logout()
	{
		Debug.Log("facebook: logout");
		m_account = null;
		userInfo = null;
	}

	public void LoadUserData()
	{
		if (m_account == null)
		{
			dispatchLater("user_data_failed_to_load", null);
			return;
		}
		userInfo = new FacebookUserInfo(m_account);
		dispatchLater("user_data_loaded", null);
	}

	public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		Debug.Log("facebook: post by " + m_account + ": " + linkName + " / " + linkCaption + " / " + linkDescription + " " + link);
		dispatchLater("post_succeeded", new FBResult("posted: " + linkName, null));
	}

	public void PostImage(string caption, Texture2D image)
	{
		Debug.Log("facebook: image post by " + m_account + ": " + caption + " (" + image.width + "x" + image.height + ")");
		dispatchLater("post_succeeded", new FBResult("posted: " + caption, null));
	}
}

public class TwitterUserInfo
{
	public TwitterUserInfo(string name) { this.name = name; }

	public string name;
	public Texture2D profile_image;
	public Texture2D profile_background;

	public void LoadProfileImage()
	{
		profile_image = new Texture2D(48, 48);
		profile_image.name = name + " profile image";
	}

	public void LoadBackgroundImage()
	{
		profile_background = new Texture2D(600, 200);
		profile_background.name = name + " background image";
	}
}

public class SPTwitter : EventDispatcher
{
	static SPTwitter s_twitter;
	string m_account;

	public static SPTwitter twitter { get { return s_twitter; } }
	public TwitterUserInfo userInfo;
	public bool IsAuthed { get { return m_account != null; } }

	public static void Init(string consumerKey, string consumerSecret)
	{
		Debug.Log("twitter: init");
		s_twitter = new SPTwitter();
		s_twitter.dispatchLater("twitter_inited", null);
	}

	/// <summary>With no account the request is never answered.</summary>
	public static void AuthificateUser()
	{
		Debug.Log("twitter: sign-in asked");
		string name = account("TWITTER");
		if (name == null)
			return;
		StandInCallbacks.Later(delegate { s_twitter.m_account = name; });
		s_twitter.dispatchLater("authentication_succeeded", null);
	}

	public static void LoadUserData()
	{
		s_twitter.userInfo = new TwitterUserInfo(s_twitter.m_account);
		s_twitter.dispatchLater("user_data_loaded", null);
	}

	public static void Post(string status)
	{
		Debug.Log("twitter: post by " + s_twitter.m_account + ": " + status);
		s_twitter.dispatchLater("post_succeeded", null);
	}

	public static void Post(string status, Texture2D image)
	{
		Debug.Log("twitter: image post by " + s_twitter.m_account + ": " + status + " (" + image.width + "x" + image.height + ")");
		s_twitter.dispatchLater("post_succeeded", null);
	}

	public static void LogOut()
	{
		Debug.Log("twitter: logout");
		s_twitter.m_account = null;
		s_twitter.userInfo = null;
	}
}
