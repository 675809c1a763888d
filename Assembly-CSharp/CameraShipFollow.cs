/*
 * Makes the camera follow a target transform at a fixed world-space offset, recomputing its
 * position from scratch in every LateUpdate.
 */
using UnityEngine;
[System.Serializable]
public class CameraShipFollow : MonoBehaviour
{
	public Transform m_followObject;
	private Camera m_camera;
	private CameraShake m_cameraShake;
	
	/// <summary>
	/// World-space offset that does not turn with the target: by default 4.5 up and 15 back along
	/// z.
	/// </summary>
	public Vector3 m_cameraPositionOffset = new Vector3(0.0f, 4.5f, -15.0f);

	public float m_cameraShakeSpeedFactor = 0.02f;

	// Use this for initialization
	void Start ()
	{
		m_camera = GetComponent<Camera>();
		m_cameraShake = GetComponent<CameraShake>();
		
		if (m_camera == null)
		{
			NXHelpers.Msg("Error", "CameraShipFollow script: no object to follow is set");
		}
		if (m_cameraShake == null)
		{
			NXHelpers.Msg("Error", "CameraShipFollow script: this game object must have a CameraShake script");
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if (m_followObject == null)
			return;

		// The position is overwritten each frame, which discards any change made to it earlier in
		// the frame.
		m_camera.transform.position = m_followObject.transform.position;
		m_camera.transform.position += m_cameraPositionOffset;

	}
}
