/*
 * This runs the same wander, approach and shoot cycle with a single ray. The ray sits at local x
 * -0.85 and is turned 30 degrees about y, so it spins along a diagonal. Wandering lasts about
 * seven seconds and the shoot spin is 250 degrees per second. m_state has no initialiser, so it
 * takes the enum's first value, MoveToPlayer. The enemy therefore opens by approaching the player
 * with the default 30-unit stand-off.
 */
using UnityEngine;

public class EnemyRotatingDiagonal : MonoBehaviour
{
	public GameObject m_playerShip;

	float m_zAxisMinPos = 10.0f;
	
	float m_zAxisMaxPos = 30.0f;
	
	float m_xAxisMaxPos = 10.0f;
	
	/// <summary>
	/// This starts large so the first RandomMove step retargets at once. It keeps growing during
	/// the other phases, so a new point is also drawn as soon as RandomMove resumes.
	/// </summary>
	float m_timeFromLastRandomPosPointGeneration = 100000.0f;

	Quaternion m_initialRotation;
	
	enum State
	{
		MoveToPlayer , 
		RandomMove , 
		Shoot , 
	}
	
	State	m_state;
	
	GameObject	m_rayShootPrepare; // weaker ray that moves follwing player but which does not trigger damage
	GameObject	m_ray; // stronger ray that rotates and damages player ship if touches
	
	void Start () {

		// The local rotation is saved here and restored when Shoot ends, clearing the accumulated
		// spin.
		m_initialRotation = transform.localRotation;

		if(!m_playerShip)
		{
			NXMsg.Show("EnemyRayShooter.cs: set inspector 'player ship' var");
		}

		m_randomMoveStateData.m_posToWhichMove = new Vector2(0.0f , m_zAxisMaxPos);
			
		// The rays are parented to this enemy so they move and spin with it. They stay inactive
		// until the phases switch them on.
		m_ray = NXHelpers.InstantiatePrefab("Prefabs/enemy/enemyRay");
		m_rayShootPrepare = NXHelpers.InstantiatePrefab("Prefabs/enemy/enemyRayPrepare");
		
		m_ray.transform.parent = transform;
		m_rayShootPrepare.transform.parent = transform;

		float offsetZ = -1.2f;
		float offsetX = -0.85f;
		
		m_ray.transform.localPosition = new Vector3(offsetX,0,offsetZ);
		m_rayShootPrepare.transform.localPosition = new Vector3(offsetX,0,offsetZ); 

		float angle = 30.0f;
		Vector3 axis = new Vector3(0,1,0);

		m_ray.transform.localRotation = Quaternion.AngleAxis(angle , axis);
		m_rayShootPrepare.transform.localRotation = Quaternion.AngleAxis(angle , axis);

		m_ray.SetActive(false);
		m_rayShootPrepare.SetActive(false);
	}

	void FixedUpdate () {
		switch(m_state)
		{
		case State.Shoot:
			updateStateShoot();
			break;
		case State.MoveToPlayer:
			updateStateMoveToPlayer();
			break;
		case State.RandomMove:
			updateStateRandomMove();
			break;
		}
	}
	
	private class RandomMoveAndMoveToPlayerStateData
	{
		public float	m_timeStateRunning;
		
		public Vector2	m_velocity = new Vector2(0,0);
		
		public Vector2	m_posToWhichMove = new Vector2(0,0);
		
		public float 	m_zDistanceToShip = 30.0f;
	}
	
	RandomMoveAndMoveToPlayerStateData	m_randomMoveStateData = new RandomMoveAndMoveToPlayerStateData();
	
	void updateStateRandomMove () {

		m_rayShootPrepare.SetActive(false);
		m_ray.SetActive(false);
		
		// move to which position
		Vector2	target = m_randomMoveStateData.m_posToWhichMove - new Vector2(transform.position.x , transform.position.z);
		
		// if have reached position, generate new point
		if(m_timeFromLastRandomPosPointGeneration > 1.0f || target.sqrMagnitude < 0.1f)
		{
			// A retarget happens after one second or within about 0.32 units of the goal,
			// whichever comes first.
			m_timeFromLastRandomPosPointGeneration = 0.0f;
			setNewRandomMoveTarget();
		}

		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
		
		if(target.sqrMagnitude > 0.1f)
		{
			Vector2 	motion = target.normalized;

			transform.position += new Vector3(motion.x , 0 , motion.y) * Globals.GameScene.m_deltaTimePhysics * 20.0f;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		
		// After seven seconds of wandering the enemy starts its approach.
		if(m_randomMoveStateData.m_timeStateRunning > 7.0f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0.0f;
			
			m_state = State.MoveToPlayer;
			
			// This gives a stand-off in [20, 40]; for example, Random.value 0.25 gives 30 + 5 - 10
			// = 25.
			m_randomMoveStateData.m_zDistanceToShip = 30.0f + Random.value * 20.0f - 10.0f;
		}
	}
	
	void updateStateMoveToPlayer () {
		
		// The prepare ray remains active through Shoot and is hidden only when RandomMove begins.
		m_rayShootPrepare.SetActive(true);
		
		// move to which position
		Vector2 	playerShipPositionXZ= NXMath.XZ(m_playerShip.transform.position) + new Vector2(0,m_randomMoveStateData.m_zDistanceToShip);
		
		Vector2 	target 				= playerShipPositionXZ - new Vector2(transform.position.x , transform.position.z);
		
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
			
		// Inside one unit (squared distance 1) the enemy holds still rather than overshooting at
		// 40 units per second.
		if(target.sqrMagnitude > 1.0f)
		{
			Vector2		motion = target.normalized;

			transform.position += new Vector3(motion.x , 0 , motion.y) * Globals.GameScene.m_deltaTimePhysics * 40.0f;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics; 
		
		if(m_randomMoveStateData.m_timeStateRunning > 1.0f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0.0f;
			m_state = State.Shoot;
		}
	}
	
	void updateStateShoot () {
		
		m_ray.SetActive(true);
		
		// move to which position
		Vector3		motion = Vector3.zero;

		// Above z 1 the enemy homes on the player. Otherwise it moves toward negative z, at a
		// speed scaled by the global multiplier.
		if(transform.position.z > 1)
		{		
			Vector2 	toPlayer = NXMath.XZ(m_playerShip.transform.position) - NXMath.XZ(transform.position);

			m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
			
			if(toPlayer.sqrMagnitude > 1.0f)
			{
				toPlayer.Normalize();
				motion = new Vector3(toPlayer.x , 0 , toPlayer.y);
			}
		}
		else
		{
			motion = new Vector3(0,0,-1);
		}

		motion.z *= Globals.variables.m_zVelocityMultiplier;
		transform.position += motion * Globals.GameScene.m_deltaTimePhysics * 20.0f;
		// The spin is about the local z axis at 250 degrees per second, carrying the angled ray
		// around.
		transform.localRotation *= Quaternion.AngleAxis(Globals.GameScene.m_deltaTimePhysics * 250,new Vector3(0.0f,0.0f,1.0f));
		
		// Below z -20 the cycle restarts. m_timeStateRunning was reset on entering Shoot, so the
		// full seven-second wander follows.
		if(transform.position.z < -20.0f)
		{
			m_state = State.RandomMove;
			transform.localRotation = m_initialRotation;
		}
	}
	
	void setNewRandomMoveTarget()
	{
		// Same range as x in [-10, 10] and z in [10, 30]: draws 0.5 and 0 give (0, 10).
		m_randomMoveStateData.m_posToWhichMove = new Vector2(-m_xAxisMaxPos + m_xAxisMaxPos * 2.0f * Random.value , 
		                                                     m_zAxisMinPos + (m_zAxisMaxPos - m_zAxisMinPos) * Random.value);
	}
}
