// Stand-in for the Google Mobile Ads plug-in (see README): no ad is fetched or shown; requests,
// shows and hides are logged, and a load answers AdLoaded on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public enum Gender
	{
		Unknown,
		Male,
		Female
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

	public class AdRequest
	{
		internal List<string> m_keywords = new List<string>();

		public class Builder
		{
			AdRequest m_request = new AdRequest();
			Gender m_gender;
			DateTime m_birthday;
			bool m_childDirected;
			Dictionary<string, string> m_extras = new Dictionary<string, string>();

			public Builder AddKeyword(string keyword) { m_request.m_keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { m_gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { m_birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { m_childDirected = tag; return this; }
			public Builder AddExtra(string key, string value) { m_extras[key] = value; return this; }
			public AdRequest Build() { return m_request; }
		}
	}

	/// <summary>What the banner and the interstitial share.</summary>
	public abstract class StandInAd
	{
		protected string m_kind;
		protected string m_adUnitId;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public void LoadAd(AdRequest request)
		{
			Debug.Log("ad: " + m_kind + " " + m_adUnitId + " requested, keywords: " + string.Join(",", request.m_keywords));
			StandInCallbacks.Later(delegate
			{
				if (AdLoaded != null)
					AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show() { Debug.Log("ad: " + m_kind + " shown"); }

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
