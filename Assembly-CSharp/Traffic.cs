using UnityEngine;
using System;

public class Traffic : MonoBehaviour 
{
	private AudioSource m_soundSpeedWoosh;
	private AudioClip[] m_soundClipsForWoosh;
	private bool m_canPlayWoosh = true;
	
	void Start () 
	{
		m_soundSpeedWoosh = NXHelpers.GetComp<AudioSource>(gameObject);
		m_soundClipsForWoosh = new AudioClip[4];		
		m_soundClipsForWoosh[0] = (AudioClip)NXHelpers.LoadResource("sound/vehiclePassBySound");
	}
	
	/// <summary>
	/// Plays the pass-by sound once when z drops below 5 and rearms it only after z rises above 11,
	/// so hovering around one threshold cannot retrigger it.
	/// </summary>
	void Update() 
	{
		if(transform.position.z<5.0f && m_canPlayWoosh)
		{
			m_canPlayWoosh = false;
			m_soundSpeedWoosh.PlayOneShot(m_soundClipsForWoosh[0]);
		}
		if(transform.position.z>11.0f)
			m_canPlayWoosh = true;
	}
}
