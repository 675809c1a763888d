/*
 * Drives an enemy through three states in FixedUpdate. It wanders to random points ahead of the
 * player for 1.3 s, then homes toward a point 20 units ahead of the player along z for 0.5 s. It
 * then charges along -z with its laser ray shown until it passes z = -10, and the cycle starts
 * over. All movement is in the x-z plane. Separately, Update animates flare children, whose scale
 * pulses while the enemy homes or charges and is zero while it wanders.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyRayShooter : MonoBehaviour
{
	public GameObject m_playerShip;

	private GameObject m_ray;
	private AudioSource m_soundLaser;

	private float m_zAxisMinPos = 10.0f;
	private float m_zAxisMaxPos = +30;
	private float m_xAxisMaxPos = 10.0f;

	public Vector3 m_offset;

	/// <summary>
	/// Starts huge, so the first RandomMove update picks a new target at once.
	/// </summary>
	private float m_timeFromLastRandomPosPointGeneration = 100000.0f;
	
	private enum State
	{
		MoveToPlayer,
		RandomMove,
		Shoot,
	}
	
	/// <summary>
	/// One instance is shared by both moving states, and m_timeStateRunning is zeroed on each exit
	/// so each state times itself from zero.
	/// </summary>
	private class RandomMoveAndMoveToPlayerStateData
	{
		public float m_timeStateRunning = 0.0f;
		public Vector2 m_velocity = new Vector2 (0.0f, 0.0f);
		public Vector2 m_posToWhichMove = new Vector2 (0.0f, 0.0f);
	}

	private class BlinkingLight
	{
		public BlinkingLight (GameObject objectToScale)
		{
			m_gameObject = objectToScale;
			m_initialScale = m_gameObject.transform.localScale;
		}

		public void SetEnabled(bool enabled)
		{
			m_shouldBlink = enabled;
		}

		public void Update ()
		{
			if (!m_shouldBlink)
			{
				// Zero scale hides the flare; m_time is kept, so the pulse resumes where it
				// stopped.
				m_gameObject.transform.localScale = new Vector3(0, 0, 0);
			}
			else
			{
				// Triangle wave over m_time in [0, 1]: 0.25 and 0.75 both give 0.5, and 0.5 gives
				// the peak of 1.
				float scale = m_time < 0.5f ? m_time * 2.0f : 1.0f - (m_time - 0.5f) * 2.0f;
				// At the peak the flare is stretched 8 times along x and 1.5 times along y, with z
				// left as initially set.
				Vector3 scale2 = new Vector3(scale * 8.0f, scale * 1.5f, 1.0f);
				m_gameObject.transform.localScale = NXMath.Mul(m_initialScale, scale2);
				// At 6 units per second one full pulse takes about 1/6 s; wrapping to 0 drops the
				// overshoot.
				m_time += Globals.GameScene.m_deltaTimeAnimation * 6.0f;
				if (m_time > 1.0f)
					m_time = 0.0f;
			
			}
		}

		private float m_time = 0.0f;
		private GameObject m_gameObject;
		private Vector3 m_initialScale;

		private bool m_shouldBlink = false;

	}

	private State m_state = State.RandomMove;
	private RandomMoveAndMoveToPlayerStateData m_randomMoveStateData = new RandomMoveAndMoveToPlayerStateData();

	private List<BlinkingLight> m_blinkingLights = new List<BlinkingLight>();

	bool m_canPlayLaserSound = true;

	// Use this for initialization
	void Start ()
	{
		if (!m_playerShip)
        {
            NXMsg.Show("EnemyRayShooter.cs: set inspector 'player ship' var");
        }

		getBlinkingGameObjects ();

		m_randomMoveStateData.m_posToWhichMove = new Vector2 (0.0f, m_zAxisMaxPos);

		m_ray = NXHelpers.InstantiatePrefab ("Prefabs/enemy/enemyRayLighting");
		m_ray.transform.parent = transform;
		m_ray.transform.localPosition = new Vector3(-1.0f, 1.9f, -6.7f);
		m_ray.SetActive (false);

		m_soundLaser = NXHelpers.GetComp<AudioSource> (gameObject);
	}

	void Update ()
	{
		foreach (BlinkingLight blinkingLight in m_blinkingLights)
		{
			blinkingLight.Update();
		}
	}

	void FixedUpdate ()
	{
		// From the first FixedUpdate on, m_offset replaces the local position set in Start.
		m_ray.transform.localPosition = m_offset;

		switch (m_state)
		{
		case State.Shoot:
			{
				updateStateShoot();
				break;
			}
		case State.MoveToPlayer:
			{
				updateStateMoveToPlayer();
				break;
			}
		case State.RandomMove:
			{
				updateStateRandomMove();
				break;
			}
		}
	}

	void getBlinkingGameObjects()
	{
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform child = transform.GetChild(c);
			// Only direct children are searched, matched by a substring of their name.
			if(child.name.Contains("lightFlarePlane"))
			{
				BlinkingLight light = new BlinkingLight(child.gameObject);
				m_blinkingLights.Add(light);
			}
		}
	}

	void updateStateRandomMove ()
	{
		foreach (BlinkingLight blinkingLight in m_blinkingLights)
		{
			blinkingLight.SetEnabled(false);
		}

		m_ray.SetActive (false);

		// Computed before any new target is chosen, so this step still heads for the previous
		// target.
		Vector2 dirToTarget = m_randomMoveStateData.m_posToWhichMove - new Vector2(transform.position.x, transform.position.z);

		// A new target is drawn every 0.6 s, or sooner once within about 0.32 units (squared
		// distance 0.1).
		if (m_timeFromLastRandomPosPointGeneration > 0.6f || dirToTarget.sqrMagnitude < 0.1f)
		{
			m_timeFromLastRandomPosPointGeneration = 0.0f;
			setNewRandomMoveTarget();
		}

		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;

		if (dirToTarget.sqrMagnitude > 0.005f)
		{
			float distFactor = 0.02f;
			// Speed eases off near the target and is the full 40 units/s once the squared distance
			// reaches 50 (about 7.07 units); for example, at 5 units, 25 * 0.02 = 0.5 gives 20
			// units/s.
			float friction = dirToTarget.sqrMagnitude * distFactor > 1.0f ? 1.0f : dirToTarget.sqrMagnitude * distFactor;

			Vector2 normalizedDirToTarget = dirToTarget.normalized;
			transform.position += new Vector3(normalizedDirToTarget.x, 0, normalizedDirToTarget.y) * Globals.GameScene.m_deltaTimePhysics * 40.0f * friction;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		if (m_randomMoveStateData.m_timeStateRunning > 1.3f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0.0f;
			m_state = State.MoveToPlayer;
		}
	}

	void updateStateMoveToPlayer ()
	{
		// Re-arms the laser sound so that it plays once on the next entry into Shoot.
		m_canPlayLaserSound = true;

		foreach (BlinkingLight blinkingLight in m_blinkingLights)
		{
			blinkingLight.SetEnabled(true);
		}

		float offsetFromPlayerZ = 20;
		// Aims 20 units ahead of the player along z.
		Vector2 dirToTarget = NXMath.XZ (m_playerShip.transform.position) + new Vector2(0.0f, offsetFromPlayerZ) - new Vector2(transform.position.x, transform.position.z);

		// This timer keeps running here, so on the return to RandomMove it exceeds 0.6 and a fresh
		// target is picked straight away.
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;

		if (dirToTarget.sqrMagnitude > 1.0f)
		{
			float distFactor = 0.07f;
			// Full 50 units/s from a squared distance of about 14.3 (3.78 units); movement stops
			// within 1 unit.
			float friction = dirToTarget.sqrMagnitude * distFactor > 1.0f ? 1.0f : dirToTarget.sqrMagnitude * distFactor;

			Vector2 normalizedDirToTarget = dirToTarget.normalized;
			transform.position += new Vector3(normalizedDirToTarget.x, 0, normalizedDirToTarget.y) * Globals.GameScene.m_deltaTimePhysics * 50.0f * friction;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		if (m_randomMoveStateData.m_timeStateRunning > 0.5f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0.0f;
			m_state = State.Shoot;
		}
	}

	void updateStateShoot ()
	{
		if (m_canPlayLaserSound)
		{
			m_soundLaser.Play();
			m_canPlayLaserSound = false;
		}
		m_ray.SetActive (true);
		// Charges straight along -z at 55 units/s, wherever the player is.
		transform.position += new Vector3 (0.0f, 0.0f, -1) * Globals.GameScene.m_deltaTimePhysics * 55.0f;
		
		if (transform.position.z < -10.0f)
		{
			m_state = State.RandomMove;
		}
	}

	void setNewRandomMoveTarget()
	{
		// Random.value lies in [0, 1], which maps x to [-m_xAxisMaxPos, m_xAxisMaxPos] and z to
		// [m_zAxisMinPos, m_zAxisMaxPos], that is [-10, 10] and [10, 30].
		m_randomMoveStateData.m_posToWhichMove = new Vector2
		(	-m_xAxisMaxPos + m_xAxisMaxPos * 2.0f * Random.value,
			m_zAxisMinPos +(m_zAxisMaxPos - m_zAxisMinPos) * Random.value	);	
	}
}
