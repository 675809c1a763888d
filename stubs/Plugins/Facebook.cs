// Stand-in for the Facebook SDK (see README): FB.API sends nothing; it logs the request and calls
// back on a later frame with an FBResult that tells what was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Debug.Log("facebook: API " + method + " " + query);
		StandInCallbacks.Later(delegate { callback(new FBResult(method + " " + query + " done", null)); });
	}
}
