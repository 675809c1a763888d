/*
 * Shakes the camera by adding a smoothly moving random offset to its position in every LateUpdate.
 * Once per period (1 / m_shakeFrequencyUser) a new random target is drawn, and the offset glides
 * linearly from the previous target to the new one, so the camera wanders rather than jitters.
 * Targets are built along the camera's own right, up and forward axes, and m_axisShakeFactor can
 * damp any of them.
 */
using UnityEngine;
[System.Serializable]
public class CameraShake : MonoBehaviour
{
	public float m_shakeAmplitudeUser = 1.0f;
	public float m_shakeFrequencyUser = 1.0f;
	
	public Vector3 m_axisShakeFactor = new Vector3(1, 1, 1);
	/// <summary>
	/// Starts at 0, so no target is drawn until one full period has passed, and both offsets stay
	/// zero until then.
	/// </summary>
	private float m_timeFromLastPointGeneration = 0.0f;
	
	private Vector3 m_offsetFirst = new Vector3(0, 0, 0);
	private Vector3 m_offsetSecond = new Vector3(0, 0, 0);
	
	void Start ()
	{	
	}
	
	void LateUpdate ()
	{
		float deltaTime = Globals.GameScene.m_deltaTimeAnimation;
		float period = 1.0f / m_shakeFrequencyUser;
		if (m_timeFromLastPointGeneration >= period)
		{
			// Resetting to 0 instead of subtracting the period drops any overshoot, so each period
			// stretches slightly with frame time.
			m_timeFromLastPointGeneration = 0.0f;
			
			// The old target becomes the start of the next glide, which keeps the motion
			// continuous across picks.
			m_offsetSecond = m_offsetFirst;
			
			float shakeAmplitude = m_shakeAmplitudeUser;
			// x, y and z all start at 0, so the loop below always draws at least once.
			float x = 0.0f;
			float y = 0.0f;
			float z = 0.0f;
			// Resamples until the squared length is at least 0.6, so offsets are never tiny and
			// spread evenly around the camera.
			while(x*x + y*y + z*z < 0.6f)
			{
				x = Random.value * 2.0f - 1.0f;
				y = Random.value * 2.0f - 1.0f;
				z = Random.value * 2.0f - 1.0f;
			}
			x *= shakeAmplitude;
			y *= shakeAmplitude;
			z *= shakeAmplitude;

			m_offsetFirst = transform.right * x * m_axisShakeFactor.x + transform.up * y * m_axisShakeFactor.y + transform.forward * z * m_axisShakeFactor.z;
		}
		
		// Example: with period 0.5 and 0.25 s elapsed, t = 0.5, halfway between the two targets;
		// Vector3.Lerp clamps t to at most 1.
		float lerpFactorT = m_timeFromLastPointGeneration / period;
		Vector3 newOffset = Vector3.Lerp (m_offsetSecond, m_offsetFirst, lerpFactorT);

		// An offset longer than 10 is shortened to 10.
		float maxMagn = 10.0f;
		if (newOffset.sqrMagnitude > maxMagn * maxMagn)
			newOffset = newOffset.normalized * maxMagn;

		transform.position += newOffset;
		// Time is advanced after it is used, so the first frame of each period uses t = 0.
		m_timeFromLastPointGeneration += deltaTime;
	}
}
