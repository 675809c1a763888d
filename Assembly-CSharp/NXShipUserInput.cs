/*
 * Polls the arrow keys every frame: left and right set the horizontal steer field, and up and down
 * set a global forward speed multiplier.
 */
using UnityEngine;

public enum SteerDir {SteerDirNone,SteerDirLeft,SteerDirRight};

[System.Serializable]
public class NXShipUserInput : MonoBehaviour 
{
	public SteerDir m_horizontalSteerDirection;
	public SteerDir m_forwardBackward;
	
	void Start () {}
	void Update() 
	{
		m_horizontalSteerDirection = SteerDir.SteerDirNone;
		m_forwardBackward = SteerDir.SteerDirNone;
		if(Input.GetKey("left"))
			m_horizontalSteerDirection = SteerDir.SteerDirLeft;
		// Checked after left, so holding both keys steers right.
		if(Input.GetKey("right"))
			m_horizontalSteerDirection = SteerDir.SteerDirRight;
			
		Globals.variables.m_zVelocityMultiplier = 1.8f;
		if(Input.GetKey("up"))
			Globals.variables.m_zVelocityMultiplier = 3.1f;
		// Checked last, so down wins over up when both are held; with neither held the multiplier
		// stays 1.8.
		if(Input.GetKey("down"))
			Globals.variables.m_zVelocityMultiplier = 0.4f;
	}
}
