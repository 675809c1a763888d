/*
 * Tilts an object about a local axis from two boolean inputs, rebuilding its rotation each physics
 * step from the start rotation and a clamped angle. Rotate is static and keeps the angle in a ref
 * parameter, so the caller owns that state; Start must record the original rotation before
 * FixedUpdate uses it.
 */
using UnityEngine;

[System.Serializable]
public class ObjectRotatorWithDamping : MonoBehaviour
{
	public NXBooleanPair m_input;
	public Vector3 m_localRotationAxis 				= new Vector3(1.0f,1.0f,0.0f);
	public float m_rotationSpeed 					= 60.0f;
	public float m_rotationLimitInDegrees 			= 25.0f;
	public float m_rotationDamping 					= 0.0001f;

	public bool m_flipSteerDirection;
	
	float m_currentRotation 						= 0.0f;
	Quaternion m_originalRot;

	public static Quaternion Rotate(NXBooleanPair input, 
									Quaternion originalRotation,
									bool flipSteerDirection,
									Vector3 localRotationAxis,
									float rotationSpeed, 
									float rotationLimitInDegrees, 
									float rotationDamping,
									ref float inOutCurrentRotation)
	{
		// With flip false, input a raises the angle and b lowers it; flip true reverses both.
		float flipVar = (flipSteerDirection) ? 1 : -1;
		
		if(input.a == true){
			inOutCurrentRotation = inOutCurrentRotation - rotationSpeed*Time.deltaTime*flipVar;
		}
		if(input.b == true){ 
			inOutCurrentRotation = inOutCurrentRotation + rotationSpeed*Time.deltaTime*flipVar; 
		}
		// Clamps the angle by magnitude, keeping its sign: with limit 25, 27.3 becomes 25 and -30
		// becomes -25.
		if(Mathf.Abs(inOutCurrentRotation)>rotationLimitInDegrees) {
			inOutCurrentRotation = rotationLimitInDegrees * ((inOutCurrentRotation>=0)?1:-1); 
		}
		// The angle is applied on top of the start rotation, never accumulated into the transform.
		Quaternion rotation = Quaternion.AngleAxis(inOutCurrentRotation,localRotationAxis)*originalRotation;
		
		// Decay happens after the rotation is built, so it shows up the next step; with damping
		// 0.0001 and a step of 0.02 the factor is about 0.999998.
		if(input.a == false && input.b == false){
			inOutCurrentRotation = inOutCurrentRotation * Mathf.Exp(-rotationDamping*Time.deltaTime);
		}
		return rotation;
	}
	void Start()
	{
		if(m_input==null)
			NXHelpers.Msg("Error","Script WingSteer: no NXBooleanPair script it set");
			
		m_originalRot = transform.rotation;
	}
	
	void FixedUpdate()
	{
		// The result is the whole rotation: the start rotation turned by the current angle.
		transform.rotation = Rotate(m_input,m_originalRot,m_flipSteerDirection,m_localRotationAxis,m_rotationSpeed,m_rotationLimitInDegrees,m_rotationDamping,ref m_currentRotation);
	}
}
