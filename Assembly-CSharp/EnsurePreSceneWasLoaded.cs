/*
 * Loads GlobalPreloadScene during Awake when Globals says it has not run, first storing this
 * scene's name.
 */
using UnityEngine;

public class EnsurePreSceneWasLoaded : MonoBehaviour 
{

	void Awake()
	{
		if(Globals.m_wasPresceneLoaded == false)
		{
			Globals.m_levelToLoadWhenPresceneRuns = Application.loadedLevelName;
			Application.LoadLevel("GlobalPreloadScene");

		}
	}

}
