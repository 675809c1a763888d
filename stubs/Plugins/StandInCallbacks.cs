// Part of the ad and social SDK stand-ins (see README): runs their callbacks on a later frame,
// never inside the call that asked for them, as the real plug-ins answer from their own threads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StandInCallbacks : MonoBehaviour
{
	static StandInCallbacks s_instance;
	static List<Action> s_queued = new List<Action>();
	static List<Action> s_ready = new List<Action>();

	public static void Later(Action callback)
	{
		if (!s_instance)
		{
			GameObject go = new GameObject("StandInCallbacks");
			s_instance = go.AddComponent<StandInCallbacks>();
			DontDestroyOnLoad(go);
		}
		s_queued.Add(callback);
	}

	void Update()
	{
		List<Action> due = s_ready;
		s_ready = new List<Action>();
		foreach (Action callback in due)
			callback();
	}

	void LateUpdate()
	{
		s_ready.AddRange(s_queued);
		s_queued.Clear();
	}
}
