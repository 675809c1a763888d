/*
 * Copies an NXShipUserInput's steering enums into two NXBooleanPair flag pairs each frame: left
 * maps to a and right to b, for the horizontal field and the forward/backward field.
 */
using UnityEngine;

[System.Serializable]
public class NXUserInputBooleanSetter : MonoBehaviour 
{
	public NXBooleanPair m_boolLeftRight;
	public NXBooleanPair m_boolUpDown;
	public NXShipUserInput m_userInput;

	void Start () 
	{
		if(m_boolLeftRight==null || m_boolUpDown==null || m_userInput==null)
			NXHelpers.Msg("Error",      "NXUserInputBooleanSetter: not all script references set");
	}
	
	void Update () 
	{
		// All four flags are cleared first, so a released key reads false in the same frame
		// instead of staying set.
		m_boolLeftRight.a = false;
		m_boolLeftRight.b = false;
		m_boolUpDown.a = false;
		m_boolUpDown.b = false;
		
		if(m_userInput.m_horizontalSteerDirection==SteerDir.SteerDirLeft)
			m_boolLeftRight.a = true;
		if(m_userInput.m_horizontalSteerDirection==SteerDir.SteerDirRight)
			m_boolLeftRight.b = true;
		if(m_userInput.m_forwardBackward==SteerDir.SteerDirLeft)
			m_boolUpDown.a = true;
		if(m_userInput.m_forwardBackward==SteerDir.SteerDirRight)
			m_boolUpDown.b = true;
			
	}
}
