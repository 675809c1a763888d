/*
 * Keeps each frame's timing, mouse and screen readings in static fields that other scripts read
 * without holding a reference. While the "race" scene runs and no crash is flagged, it adds the
 * elapsed seconds to the score. When a crash is flagged it opens the collision screen, once. The
 * tunable floats sit in one shared Variables instance: SendGlobalVariablesToClient reads it by
 * reflection, and the ReceiveGlobalVariable RPC writes it one field at a time on the other peers.
 * ResetGlobalsForGameplay zeroes the timers and score between races.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Lives on the persistent object of the preload scene, beside NXConsole, and keeps that object
/// across scene loads. Holds the console-tunable variables and the race's running state.
/// </summary>
public class Globals : MonoBehaviour
{
	/// <summary>
	/// Every public float here is a console variable: typing "name value" sets it.
	/// </summary>
	public class Variables
	{
		public float m_zVelocityMultiplier = 1.8f;

		public float m_shipHorSteerSpeedDamping = 0.00001f;
		public float m_shipHorSteerResponsiveness = 120;
		public float m_shipHorteeringFunctionResultMultiplier = 5;
		public float m_shipHorSteerMaxSpeed = 80;

		public float m_missileMaxSpeed = 250;

		public float m_missileFlareMaxDistanceScaleFactorX = 1.0f;
		public float m_missileFlareMaxDistanceScaleFactorY = 1.0f;
		public float m_missileFlareMaxDistanceScaleFactorZ = 1.0f;
		public float m_missileFlareMinDistanceScaleFactorX = 0.2f;
		public float m_missileFlareMinDistanceScaleFactorY = 0.2f;
		public float m_missileFlareMinDistanceScaleFactorZ = 0.2f;
		public float m_missileFlareMaxLinearDistanceOfScale = 100;

		public float m_trafficFlareMaxDistanceScaleFactorX = 1.0f;
		public float m_trafficFlareMaxDistanceScaleFactorY = 1.0f;
		public float m_trafficFlareMaxDistanceScaleFactorZ = 1.0f;
		public float m_trafficFlareMinDistanceScaleFactorX = 0.2f;
		public float m_trafficFlareMinDistanceScaleFactorY = 0.2f;
		public float m_trafficFlareMinDistanceScaleFactorZ = 0.2f;
		public float m_trafficFlareMaxLinearDistanceOfScale = 100;
	}

	/// <summary>
	/// This is the single instance that console and network writes land in; both reflection methods
	/// below read and set its fields.
	/// </summary>
	public static Variables variables = new Variables();

	/// <summary>
	/// The race's running state.
	/// </summary>
	public static class GameScene
	{
		public static float m_deltaTimeAnimation;
		public static float m_deltaTimePhysics;
		public static float m_animationTime;
		public static float m_physicsTime;
		public static float m_gameScore;
		public static float m_gameScoreBeforeCollision;
		public static bool m_showCrashScreen;
		public static float m_enemyFreezeTimer;
		public static Camera m_camera;
		public static float m_aspectRatio = 1.0f;
	}

	public static bool m_wasPresceneLoaded = false;
	public static string m_levelToLoadWhenPresceneRuns = string.Empty;
	public static bool m_isMouseClickedUp;
	public static bool m_isMousePressed;
	public static float m_screenWidth;
	public static float m_screenHeight;
	public static bool m_isSoundEnabled = true;

	// The crash screen is created once per crash; ResetGlobalsForGameplay re-arms it.
	static bool m_crashScreenShown = false;

	void Start()
	{
		// Without this call, the object and every component on it would be destroyed at the next
		// scene load.
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		GameScene.m_deltaTimeAnimation = Time.deltaTime;
		GameScene.m_animationTime += Time.deltaTime;
		GameScene.m_camera = Camera.main;
		m_isMouseClickedUp = Input.GetMouseButtonUp(0);
		m_isMousePressed = Input.GetMouseButton(0);
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;
		// The float cast avoids integer division: 800 by 600 gives 1.333 rather than 1.
		GameScene.m_aspectRatio = Screen.width / (float)Screen.height;

		// The score is seconds survived. It grows only in the scene named race and stops as soon
		// as a crash is flagged, so it rises by one for each second of play.
		if (Application.loadedLevelName == "race" && !GameScene.m_showCrashScreen)
		{
			GameScene.m_gameScore += Time.deltaTime;
		}

		if (GameScene.m_showCrashScreen && !m_crashScreenShown)
		{
			m_crashScreenShown = true;
			// The score has already stopped growing by this frame, so the snapshot holds the run's
			// final score.
			GameScene.m_gameScoreBeforeCollision = GameScene.m_gameScore;
			NXHelpers.InstantiatePrefab("Prefabs/collisionScreen");
		}
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so physics time
		// advances in equal steps whatever the frame rate.
		GameScene.m_deltaTimePhysics = Time.deltaTime;
		GameScene.m_physicsTime += Time.deltaTime;
	}

	public static void ResetGlobalsForGameplay()
	{
		GameScene.m_animationTime = 0.0f;
		GameScene.m_physicsTime = 0.0f;
		GameScene.m_gameScore = 0.0f;
		GameScene.m_gameScoreBeforeCollision = 0.0f;
		GameScene.m_showCrashScreen = false;
		GameScene.m_enemyFreezeTimer = 0.0f;
		m_crashScreenShown = false;
	}

	/// <summary>
	/// Sends every public variable to the connected clients; ReceiveGlobalVariable sets each one
	/// there.
	/// </summary>
	public void SendGlobalVariablesToClient()
	{
		foreach (FieldInfo field in typeof(Variables).GetFields())
		{
			// The float cast works because every field of Variables is a public float.
			// RPCMode.Others sends one call per field to every other peer, not to this one.
			networkView.RPC("ReceiveGlobalVariable", RPCMode.Others, field.Name, (float)field.GetValue(variables));
		}
	}

	[RPC]
	void ReceiveGlobalVariable(string name, float value)
	{
		FieldInfo field = typeof(Variables).GetField(name);
		// A name with no matching public field is ignored rather than raising an error.
		if (field != null)
			field.SetValue(variables, value);
	}
}
