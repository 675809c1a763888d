using UnityEngine;

/// <summary>
/// Values kept in PlayerPrefs, so they last from one run of the game to the next; each set is
/// saved at once.
/// </summary>
public class SaveGame
{
	public float highScore
	{
		get { return PlayerPrefs.GetFloat("highScore", 0.0f); }
		set
		{
			PlayerPrefs.SetFloat("highScore", value);
			PlayerPrefs.Save();
		}
	}

	public int rateMessageCounter
	{
		get { return PlayerPrefs.GetInt("rateMessageCounter", 0); }
		set
		{
			PlayerPrefs.SetInt("rateMessageCounter", value);
			PlayerPrefs.Save();
		}
	}

	public bool wasRateButtonPressed
	{
		get { return PlayerPrefs.GetInt("wasRateButtonPressed", 0) == 1; }
		set
		{
			PlayerPrefs.SetInt("wasRateButtonPressed", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
