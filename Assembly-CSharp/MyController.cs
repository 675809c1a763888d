/*
 * Turns steering input into the ship's sideways and vertical velocity on each physics step, and
 * turns trigger contacts into score, freeze or crash events. FixedUpdate runs UpdateSteeringSpeed
 * once per axis, each axis with its own SteerData passed by reference so the ramp timer and speed
 * persist between steps, then writes the two speeds into the rigidbody's x and y velocity. The
 * vertical axis is always given SteerDirNone, so its speed only decays. Each step ends by
 * resetting the ship and wing rotations; Start parents the wings to the ship.
 */
using UnityEngine;
using System;

[Serializable]
public class MyController : MonoBehaviour
{
    public NXShipUserInput m_userInput;
    public GameObject[] m_wings;
    /// <summary>
    /// Steering state for one axis. Being a struct, it must reach UpdateSteeringSpeed by ref, since
    /// a copy would lose every change to the timer and speed.
    /// </summary>
    public struct SteerData
    {
        public float     steeringTime;
        public float     currentSteeringSpeed;
        public SteerDir  currentSteerDir;
    };

    [MyAttr]
    public float  m_consTtest;

    // up down steering
    public float  m_vertSteerSpeedDamping       = 0.00001f;
    public float  m_vertSteerResponsiveness     = 120;
    public float  m_vertSteerMaxSpeed           = 80;
    public float  m_vertSteeringFunctionResultMultiplier = 5;
    SteerData     m_horizontalSteerData         = new SteerData();
    SteerData     m_verticalSteerData           = new SteerData();

    public class MyAttr : Attribute
    {
        public MyAttr()
        {

        }
    }

    
    /// <summary>
    /// Left gives -1 and right gives 1. Any other direction gives 0, which adds no push, so only
    /// damping acts.
    /// </summary>
    static float getSteerDirection(SteerDir dir)
    {
        if (dir == SteerDir.SteerDirLeft)
            return -1;
        else if (dir == SteerDir.SteerDirRight)
            return 1;
        return 0;
    }

    static void UpdateSteeringSpeed(float dt, Rigidbody rb, Transform xform, SteerDir whichWayToSteer,
                                    float speedDamping,
                                    float steeringFunctionTimeMultiplier,
                                    float steeringFunctionResultMultiplier,
                                    float maxSteerSpeed,
                                    ref SteerData inOutSteerData)
    {
        // A new direction restarts the ramp, so a reversal begins again from zero push.
        if (whichWayToSteer != inOutSteerData.currentSteerDir)
        {
            inOutSteerData.steeringTime = 0;
            inOutSteerData.currentSteerDir = whichWayToSteer;
        }

        float shouldReach1AtTime = 1;
        // The ramp grows with time times responsiveness until it reaches 1, then stays at 1. With a
        // multiplier of 120, it reaches 1 after 1/120 s.
        float funcResult = inOutSteerData.steeringTime * steeringFunctionTimeMultiplier <= shouldReach1AtTime ? inOutSteerData.steeringTime * steeringFunctionTimeMultiplier : 1;
        // The ramp is read before dt is added, so the first step after a change pushes nothing.
        // Raising it to the power 1.3 keeps the early values below a straight line.
        float speed = Mathf.Pow(funcResult, 1.3f) * steeringFunctionResultMultiplier;

        inOutSteerData.steeringTime += dt;

        // Damping is a per-second factor: 0.00001 raised to a 0.02 s step keeps about 0.794 of the
        // speed.
        inOutSteerData.currentSteeringSpeed *= Mathf.Pow(speedDamping, dt);
        inOutSteerData.currentSteeringSpeed += speed * getSteerDirection(whichWayToSteer);
        // The cap applies only while steering, and it sets the speed to maxSteerSpeed in the held
        // direction. With no input the speed just decays.
        if (Mathf.Abs(inOutSteerData.currentSteeringSpeed) > maxSteerSpeed && whichWayToSteer != SteerDir.SteerDirNone)
            inOutSteerData.currentSteeringSpeed = getSteerDirection(whichWayToSteer) * maxSteerSpeed;
    }

	void Start ()
    {
        if (m_userInput == null)
            NXHelpers.Msg("Error", "Script MyController: no NXUserInput script it set");

        for (int i = 0; i < m_wings.Length; i++)
            m_wings[i].transform.parent = transform;      
	}
    void FixedUpdate()
    {
        float   deltaTime = Globals.GameScene.m_deltaTimePhysics;
        Transform      xform  = GetComponent<Transform>();
        Rigidbody rb     = GetComponent<Rigidbody>();
        SteerDir whichWayToSteer = SteerDir.SteerDirNone;
        // Only left and right are taken from the input; any other value counts as no steering.
        if (m_userInput.m_horizontalSteerDirection == SteerDir.SteerDirLeft)
            whichWayToSteer = SteerDir.SteerDirLeft;
        else if (m_userInput.m_horizontalSteerDirection == SteerDir.SteerDirRight)
            whichWayToSteer = SteerDir.SteerDirRight;

        UpdateSteeringSpeed(deltaTime, rb, xform, whichWayToSteer, 
                            Globals.variables.m_shipHorSteerSpeedDamping, 
                            Globals.variables.m_shipHorSteerResponsiveness,
                            Globals.variables.m_shipHorteeringFunctionResultMultiplier,
                            Globals.variables.m_shipHorSteerMaxSpeed,
                            ref m_horizontalSteerData);

        SteerDir verticalwhichWayToSteer = SteerDir.SteerDirNone;
        UpdateSteeringSpeed(deltaTime, rb, xform, verticalwhichWayToSteer,
                            m_vertSteerSpeedDamping,
                            m_vertSteerResponsiveness,
                            m_vertSteeringFunctionResultMultiplier,
                            m_vertSteerMaxSpeed,
                            ref m_verticalSteerData);

        // y takes the negated vertical speed, and z is read back from the body so forward motion
        // is kept.
        rb.velocity = new Vector3(  m_horizontalSteerData.currentSteeringSpeed,
                                   -m_verticalSteerData.currentSteeringSpeed,
                                    rb.velocity.z);

        resetShipRotation();
    }

    private void resetShipRotation()
    {
        for (int i = 0; i < m_wings.Length; i++)
            m_wings[i].transform.localRotation = Quaternion.identity;
        transform.rotation = Quaternion.identity;
    }
    /// <summary>
    /// Each known pickup tag applies its effect. A trigger with any other tag raises the crash
    /// screen.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "powerUpFreeze")
            Globals.GameScene.m_enemyFreezeTimer = 1.5f;
        else if (other.gameObject.tag == "powerUpSmall")
            Globals.GameScene.m_gameScore += 30;
        else if (other.gameObject.tag == "powerUpLarge")
            Globals.GameScene.m_gameScore += 100;
        else
            Globals.GameScene.m_showCrashScreen = true;
    }
}
