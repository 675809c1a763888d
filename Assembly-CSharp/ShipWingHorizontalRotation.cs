/*
 * Drives a wing's transform, not a rigidbody, through ObjectRotatorWithDamping.Rotate from a
 * boolean input pair, starting from the rotation held in Start.
 */
using UnityEngine;

[System.Serializable]
public class ShipWingHorizontalRotation : MonoBehaviour
{
    public NXBooleanPair    m_input;
    public bool             m_flipSteerDirection = false;
    public Vector3          m_localRotationAxis = new Vector3(1, 1, 0);

    public float            m_rotationSpeed = 80;
    public float            m_rotationLimitInDegrees = 25;
    public float            m_rotationDamping = 0.0001f;
    private float           m_currentRotation = 0;
    private Quaternion      m_originalRot;

	void Start ()
    {
        if (m_input == null)
            NXHelpers.Msg("Error", "Script WingSteer: no NXBooleanPair script it set");

        m_originalRot = transform.rotation;
    }
    void FixedUpdate()
    {
        // Each physics step overwrites the world rotation. m_currentRotation goes by reference so
        // its value persists to the next call.
        transform.rotation = ObjectRotatorWithDamping.Rotate( m_input, m_originalRot, m_flipSteerDirection,
                                                     m_localRotationAxis,
                                                     m_rotationSpeed, m_rotationLimitInDegrees, m_rotationDamping,
                                                     ref m_currentRotation);
    }

}
