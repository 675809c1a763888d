// Stand-in for the Google Mobile Ads plug-in (see README): no ad is fetched or shown; requests,
// shows, hides and destroys are logged, and a load answers AdLoaded on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public enum Gender
	{
		Male
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("smart banner");

		string m_name;

		AdSize(string name) { m_name = name; }

		public override string ToString() { return m_name; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>The targeting a request carries; the log line of a load tells it.</summary>
	public class AdRequest
	{
		List<string> m_keywords = new List<string>();
		List<string> m_extras = new List<string>();
		Gender m_gender;
		DateTime m_birthday;
		bool m_childDirected;

		public override string ToString()
		{
			return "keywords: " + string.Join(",", m_keywords) + ", gender: " + m_gender + ", birthday: " + m_birthday.ToString("yyyy-MM-dd") +
			       ", child-directed: " + m_childDirected + ", extras: " + string.Join(",", m_extras);
		}

		public class Builder
		{
			AdRequest m_request = new AdRequest();

			public Builder AddKeyword(string keyword) { m_request.m_keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { m_request.m_gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { m_request.m_birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { m_request.m_childDirected = tag; return this; }
			public Builder AddExtra(string key, string value) { m_request.m_extras.Add(key + "=" + value); return this; }
			public AdRequest Build() { return m_request; }
		}
	}

	/// <summary>What the banner and the interstitial share.</summary>
	public abstract class StandInAd
	{
		protected string m_kind;
		protected string m_adUnitId;

		public event EventHandler<EventArgs> AdLoaded;
		// Only a real ad fails, opens, closes or leaves the app; the stand-in raises AdLoaded alone.
#pragma warning disable 67
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 67

		public void LoadAd(AdRequest request)
		{
			Debug.Log("ad: " + m_kind + " " + m_adUnitId + " requested, " + request);
			StandInCallbacks.Later(delegate
			{
				if (AdLoaded != null)
					AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show() { Debug.Log("ad: " + m_kind + " shown"); }

		/// <summary>Its handlers are dropped, so a load still pending raises nothing.</summary>
		public void Destroy()
		{
			Debug.Log("ad: " + m_kind + " destroyed");
			AdLoaded = null;
		}

		public override string ToString() { return m_kind; }
	}

	public class BannerView : StandInAd
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			m_kind = "banner (" + size + ", " + position + ")";
			m_adUnitId = adUnitId;
		}

		public void Hide() { Debug.Log("ad: " + m_kind + " hidden"); }
	}

	public class InterstitialAd : StandInAd
	{
		public InterstitialAd(string adUnitId)
		{
			m_kind = "interstitial";
			m_adUnitId = adUnitId;
		}
	}
}
