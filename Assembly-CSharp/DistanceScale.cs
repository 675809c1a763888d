using UnityEngine;

/** Scales the object this scale is attached to. The scale depends on the XZ plane distance between gameobjects
*/
public class DistanceScale: MonoBehaviour 
{
	private Vector3 m_initialObjectScale;
	/// <summary>
	/// Field initialisers read Globals when the component is created, so later changes to those
	/// variables don't reach existing objects.
	/// </summary>
	Vector3 m_maxDistanceScaleFactor = new Vector3(Globals.variables.m_missileFlareMaxDistanceScaleFactorX, Globals.variables.m_missileFlareMaxDistanceScaleFactorY, Globals.variables.m_missileFlareMaxDistanceScaleFactorZ);
	Vector3 m_minDistanceScaleFactor = new Vector3(Globals.variables.m_missileFlareMinDistanceScaleFactorX, Globals.variables.m_missileFlareMinDistanceScaleFactorY, Globals.variables.m_missileFlareMinDistanceScaleFactorZ);
	float m_maxLinearDistance = Globals.variables.m_missileFlareMaxLinearDistanceOfScale;
	Vector3 m_targetPositionForMinDistance = new Vector3(0f, 0f, 0f);
	private float m_squaredMaxDist;
	private float m_invMaxSquaredDist;
	
	void Start() 
	{
		m_initialObjectScale = this.transform.localScale;
		
		m_squaredMaxDist = m_maxLinearDistance * m_maxLinearDistance;
		m_invMaxSquaredDist = 1.0f/m_squaredMaxDist;
	}
	/** modifies the object's scale based on distance and the distance to scale parameters: missleFlareDistanceScale*/
	void Update() 
	{
		//scale with flares
		float squaredMagnitude = (transform.position- m_targetPositionForMinDistance).sqrMagnitude;
		// Clamping holds normDist at 1 or below, so the scale never goes past the max-distance
		// factor.
		if(squaredMagnitude>m_squaredMaxDist) squaredMagnitude = m_squaredMaxDist;
		// The interpolation is on squared distance, not linear. For example, with a max distance
		// of 10, an object at 5 gives normDist 0.25, not 0.5.
		float normDist = squaredMagnitude * m_invMaxSquaredDist;
		
		Vector3 scaleFactor = m_minDistanceScaleFactor + (m_maxDistanceScaleFactor-m_minDistanceScaleFactor) * normDist;
		// Scaling is applied to the scale stored in Start, so it does not build up over frames.
		transform.localScale = NXMath.Mul(m_initialObjectScale, scaleFactor);
	}
}
