/*
 * Button presses are buffered as distinct IDs and passed to an overridable handler in one batch.
 * EnqueueButtonPress records each ID at most once until TriggerButtonCallbacks delivers them in
 * press order and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;


public class NXButtonCallback : MonoBehaviour
{
	List<string>	m_clickedButtons = new List<string>();

	public virtual void OnClickedCallback(string buttonID)
	{
		// reimplement to catch and handle events
	}

	public void TriggerButtonCallbacks()
	{
		for(int i = 0 ; i < m_clickedButtons.Count ; i++)
		{
			OnClickedCallback(m_clickedButtons[i]);
		}

		m_clickedButtons.Clear ();
	}

	public void EnqueueButtonPress(string buttonID)
	{
		// don't queue identical presses
		for(int i = 0 ; i < m_clickedButtons.Count ; i++)
		{
			if(m_clickedButtons[i] == buttonID)
			{
				return;
			}
		}

		m_clickedButtons.Add (buttonID);
	}
	
	public void ClearEnqueuedPresses()
	{
		m_clickedButtons.Clear();
	}
}
