/*
 * Rescales an object each frame by a factor interpolated between two global scale vectors, using
 * its squared distance from the origin relative to a squared maximum distance.
 */
using UnityEngine;

public class ScaleBasedOnSquaredDistance : MonoBehaviour 
{
	Vector3 m_initialObjectScale;
	Vector3 m_maxDistanceScaleFactor 			= new Vector3(Globals.variables.m_trafficFlareMaxDistanceScaleFactorX,Globals.variables.m_trafficFlareMaxDistanceScaleFactorY,Globals.variables.m_trafficFlareMaxDistanceScaleFactorZ);
	Vector3 m_minDistanceScaleFactor 			= new Vector3(Globals.variables.m_trafficFlareMinDistanceScaleFactorX,Globals.variables.m_trafficFlareMinDistanceScaleFactorY,Globals.variables.m_trafficFlareMinDistanceScaleFactorZ);
	float m_maxLinearDistance					= Globals.variables.m_trafficFlareMaxLinearDistanceOfScale;
	Vector3 m_targetPositionForMinDistance 		= new Vector3(0,0,0);
	float m_squaredMaxDist;
	float m_invMaxSquaredDist;
	
	void Start () 
	{
		m_initialObjectScale 	= transform.localScale;
		m_squaredMaxDist 		= m_maxLinearDistance*m_maxLinearDistance;
		m_invMaxSquaredDist		= 1.0f/m_squaredMaxDist;
	}
	
	void Update() 
	{
		Vector3 vectorGameCameraToObject = transform.position - m_targetPositionForMinDistance;
		float dist = vectorGameCameraToObject.sqrMagnitude;
		// Clamped, so anything beyond the maximum distance keeps the max-distance factor.
		if(dist>m_squaredMaxDist)
			dist = m_squaredMaxDist;
	
		// Interpolation runs on squared distance, not linear: with max distance 10, an object 5
		// away gives 25/100 = 0.25, not 0.5.
		float distanceLerp= dist * m_invMaxSquaredDist;
		Vector3 lossyScaleFactor = m_minDistanceScaleFactor + (m_maxDistanceScaleFactor-m_minDistanceScaleFactor)*distanceLerp;
		// Applied to the scale captured in Start, so factors never compound across frames.
		transform.localScale = NXMath.Mul(m_initialObjectScale,lossyScaleFactor);
	}
}
