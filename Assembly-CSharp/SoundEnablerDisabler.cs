using UnityEngine;

public class SoundEnablerDisabler : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Re-applied every frame, so a change to the global flag takes effect without any call.
		// The pause silences all audio.
		AudioListener.pause = !Globals.m_isSoundEnabled;
	}
}
