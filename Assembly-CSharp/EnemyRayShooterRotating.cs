/*
 * Each physics step moves this enemy through a repeating cycle. It wanders between random points
 * for about three seconds. For about one second it then closes on a point a random z distance
 * ahead of the player while showing two harmless prepare rays. Finally it shoots: two damaging
 * rays switch on, it spins about its local z axis and heads at the player until it passes z -20.
 * The first two phases share one state-data object, and Start must run first because it creates
 * the ray children every phase toggles.
 */
using UnityEngine;

public class EnemyRayShooterRotating : MonoBehaviour
{
	public GameObject m_playerShip;

	float m_zAxisMinPos = 10.0f;
	
	float m_zAxisMaxPos = 30.0f;
	
	float m_xAxisMaxPos = 10.0f;
	
	/// <summary>
	/// This starts far above the one-second retarget limit, so the first RandomMove step picks a
	/// target at once. It also keeps growing during MoveToPlayer and Shoot, so on each return to
	/// RandomMove it is already past 1 and a fresh point is drawn immediately.
	/// </summary>
	float m_timeFromLastRandomPosPointGeneration = 100000.0f;
	
	public Quaternion m_initialRotation;

	enum State
	{
		MoveToPlayer , 
		RandomMove , 
		Shoot , 
	}
	
	State	m_state = State.RandomMove;
	
	GameObject[]	m_rayShootPrepare = new GameObject[2]; // weaker ray that moves follwing player but which does not trigger damage
	
	GameObject[]	m_ray = new GameObject[2]; // stronger ray that rotates and damages player ship if touches
	
	void Start () {

		if(!m_playerShip)
		{
			NXMsg.Show("EnemyRayShooter.cs: set inspector 'player ship' var");
		}

		// The rotation is stored here and restored when Shoot ends, undoing the spin Shoot
		// accumulates.
		m_initialRotation = transform.rotation;

		// The first RandomMove step still moves toward this point, because its direction is
		// computed before the immediate retarget replaces it.
		m_randomMoveStateData.m_posToWhichMove = new Vector2(0.0f , m_zAxisMaxPos);
		
		for(int i = 0 ; i < 2 ; i++)
		{
			m_ray[i] = NXHelpers.InstantiatePrefab("Prefabs/enemy/enemyRay");
			m_rayShootPrepare[i] = NXHelpers.InstantiatePrefab("Prefabs/enemy/enemyRayPrepare");
			
			// Parenting makes the rays follow this enemy's movement and spin. Index 0 sits at
			// local x +2.7 and index 1 at -2.7, both at z -1.2.
			m_ray[i].transform.parent = transform;
			m_rayShootPrepare[i].transform.parent = transform;
			
			m_ray[i].SetActive(false);
			m_rayShootPrepare[i].SetActive(false);
			
			float offsetX = 2.7f;
			float offsetZ = -1.2f;

			if(i == 0) // left ray
			{
				m_ray[i].transform.localPosition = new Vector3(offsetX,0,offsetZ);
				m_rayShootPrepare[i].transform.localPosition = new Vector3(offsetX,0,offsetZ); 
			}
			else // right ray
			{
				m_ray[i].transform.localPosition = new Vector3(-offsetX,0,offsetZ); 
				m_rayShootPrepare[i].transform.localPosition = new Vector3(-offsetX,0,offsetZ); 
			}
		}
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
	
	/// <summary>
	/// RandomMove and MoveToPlayer share this object. Each of them resets m_timeStateRunning on
	/// leaving, and m_zDistanceToShip is drawn when RandomMove ends.
	/// </summary>
	private class RandomMoveAndMoveToPlayerStateData
	{
		public float	m_timeStateRunning;
		
		public Vector2	m_velocity = new Vector2(0,0);
		
		public Vector2	m_posToWhichMove = new Vector2(0,0);
		
		public float 	m_zDistanceToShip = 20.0f;
	}
	
	RandomMoveAndMoveToPlayerStateData	m_randomMoveStateData = new RandomMoveAndMoveToPlayerStateData();
	
	void updateStateRandomMove () {
		
		for(int i = 0 ; i < 2 ; i++)
		{
			m_rayShootPrepare[i].SetActive(false);
			m_ray[i].SetActive(false);
		}
		
		// move to which position
		Vector2	target = m_randomMoveStateData.m_posToWhichMove - new Vector2(transform.position.x , transform.position.z);
		
		// if have reached position, generate new point
		if(m_timeFromLastRandomPosPointGeneration > 1.0f || target.sqrMagnitude < 0.1f)
		{
			m_timeFromLastRandomPosPointGeneration = 0.0f;
			setNewRandomMoveTarget();
		}

		// A retarget happens after one second, or when the enemy is within about 0.32 units
		// (squared distance below 0.1) of its target.
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
		
		if(target.sqrMagnitude > 0.1f)
		{
			Vector2 	motion = target.normalized;
			transform.position += new Vector3(motion.x , 0 , motion.y) * Globals.GameScene.m_deltaTimePhysics * 20.0f;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		
		if(m_randomMoveStateData.m_timeStateRunning > 3.0f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0.0f;
			m_state = State.MoveToPlayer;
			
			// This gives a stand-off in [20, 40]. With Random.value 0.5 it is 30 + 10 - 10 = 30,
			// so MoveToPlayer aims 30 units ahead of the ship on z.
			m_randomMoveStateData.m_zDistanceToShip = 30.0f + Random.value * 20.0f - 10.0f;
		}
	}
	
	void updateStateMoveToPlayer () {
		
		for(int i = 0 ; i < 2 ; i++)
		{
			// The prepare rays stay on through Shoot, until RandomMove hides them.
			m_rayShootPrepare[i].SetActive(true);
		}
		
		// move to which position
		// The goal sits the drawn z distance in front of the player along z, not on the ship
		// itself.
		Vector2 	playerShipPositionXZ= NXMath.XZ(m_playerShip.transform.position) + new Vector2(0,m_randomMoveStateData.m_zDistanceToShip);
		
		Vector2 	target 				= playerShipPositionXZ - new Vector2(transform.position.x , transform.position.z);
		
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
			
		// The one-unit dead zone (squared distance 1) stops the enemy from stepping back and forth
		// across the goal at 40 units per second.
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
		
		for(int i = 0 ; i < 2 ; i++)
		{
			m_ray[i].SetActive(true);
		}
		
		// move to which position
		Vector2 	ownPositionXZ		= NXMath.XZ(transform.position);
		Vector2 	playerShipPositionXZ= NXMath.XZ(m_playerShip.transform.position);
		
		Vector2 	toPlayer 			= playerShipPositionXZ - ownPositionXZ; 
		
		Vector3		motion = Vector3.zero;
		// While above z 1 the enemy homes on the player in XZ. At or below 1 it heads straight
		// toward negative z. In both cases the z component is scaled by the global multiplier.
		if(transform.position.z > 1)
		{		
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
		// Multiplying on the right spins the enemy about its own z axis at 150 degrees per second,
		// which sweeps the child rays around with it.
		transform.rotation *= Quaternion.AngleAxis(Globals.GameScene.m_deltaTimePhysics * 150,new Vector3(0.0f,0.0f,1.0f));
		
		// m_timeStateRunning is already 0 from the MoveToPlayer transition, so RandomMove runs a
		// full three seconds again.
		if(transform.position.z < -20.0f)
		{
			m_state = State.RandomMove;
			transform.rotation = m_initialRotation;
		}
	}
	
	void setNewRandomMoveTarget()
	{
		// This picks a uniform point with x in [-10, 10] and z in [10, 30]. For example, draws of
		// 0.25 and 0.5 give (-10 + 5, 10 + 10) = (-5, 20).
		m_randomMoveStateData.m_posToWhichMove = new Vector2(-m_xAxisMaxPos + m_xAxisMaxPos * 2.0f * Random.value , 
		                                                     m_zAxisMinPos + (m_zAxisMaxPos - m_zAxisMinPos) * Random.value);
	}
}
