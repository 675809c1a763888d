/*
 * Sets the rigidbody's rotation on each physics step from ObjectRotatorWithDamping.Rotate, driven
 * by a boolean input pair. m_currentRotation is passed by reference so its value carries between
 * steps. A missing input is only reported by a message.
 */
using UnityEngine;

[System.Serializable]
public class ShipSteerZAxisRotation : MonoBehaviour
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

        // This is captured once, so every step works from the starting pose rather than from the
        // previous step's result.
        m_originalRot = transform.rotation;
    }
    void FixedUpdate()
    {
        // The rotator is given the fixed start rotation, and its result replaces the body's
        // rotation.
        rigidbody.rotation = ObjectRotatorWithDamping.Rotate( m_input, m_originalRot, m_flipSteerDirection,
                                                           m_localRotationAxis,
                                                           m_rotationSpeed, m_rotationLimitInDegrees, m_rotationDamping,
                                                           ref m_currentRotation);
    }
}
