using UnityEngine;

[System.Serializable]
public class ShipSteerYAxisRotation : MonoBehaviour
{
    public NXBooleanPair    m_input;
    public bool             m_flipSteerDirection = false;
    public Vector3          m_localRotationAxis = new Vector3(1, 1, 0);

    public float            m_rotationSpeed = 60;
    public float            m_rotationLimitInDegrees = 25;
    public float            m_rotationDamping = 0.0001f;
    private float           m_currentRotation;
    private Quaternion      m_originalRot;

    void Start()
    {
        if (m_input == null)
            NXHelpers.Msg("Error", "Script WingSteer: no NXBooleanPair script it set");

        // The starting world rotation is captured once here, as the base for every turn.
        m_originalRot = transform.rotation;
    }
    void FixedUpdate()
    {
        // The result replaces the body's rotation: the start rotation turned by the current angle.
        rigidbody.rotation = ObjectRotatorWithDamping.Rotate( m_input, m_originalRot, m_flipSteerDirection,
                                                           m_localRotationAxis,
                                                           m_rotationSpeed, m_rotationLimitInDegrees, m_rotationDamping,
                                                           ref m_currentRotation);
    }
}
