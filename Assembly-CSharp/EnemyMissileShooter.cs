/*
 * Drives an enemy that roams, closes in on the player ship and fires timed missile volleys. Each
 * physics step, FixedUpdate first returns flagged missiles to a PrefabCache it owns and then runs
 * the handler for m_state. The roaming and approach handlers share a timer in
 * m_randomMoveStateData, and FireMissiles runs as a coroutine spread over several steps. Update
 * only animates the child lights; the state handlers switch them on or off every step. The cache
 * is created in Start and torn down in OnDestroy, and each missile is given that cache and the
 * player ship as its target when it is fired.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/* Enemy Missile shooter algorithm:
There are the states RandomMove, MoveToPlayer, StartShooting and Shooting.
In RandomMove state, the object randomly moves in the XZ plane (m_xAxisMaxPos, m_zAxisMinPos and m_zAxisMaxPos bound the area,
a new position is chosen each time m_timeFromLastRandomPosPointGeneration > 1f or the position is reached).
After a random time of 1 to 3 seconds it changes to MoveToPlayer, where it moves towards a point m_zAxisMoveToPlayerPos
in front of the player ship (the player ship is set in the inspector).
After 0.7 seconds it enters StartShooting, which starts a volley of 3 missiles, one per second.
After the volley, the shooter returns to RandomMove. Missiles which have collided are returned to the missile cache.
*/

public class EnemyMissileShooter : MonoBehaviour
{
	float m_zAxisMinPos = 50f;
	float m_zAxisMaxPos = 80f;
	float m_zAxisMoveToPlayerPos = 70f;
	
	float m_xAxisMaxPos = 10f;

	/// <summary>
	/// Starts far above 1 so the first RandomMove step picks a fresh random target at once;
	/// MoveToPlayer also advances this timer, so it keeps counting during the approach.
	/// </summary>
	float m_timeFromLastRandomPosPointGeneration = 100000f;
	/// <summary>
	/// Drawn once in Start, in the range 1 to 3 seconds, and every later RandomMove phase lasts
	/// this same time; for example, a random value of 0.4 gives 1.8 seconds.
	/// </summary>
	private float m_randomTime;
	
	private enum State
	{
		MoveToPlayer,
		RandomMove,
		StartShooting,
		Shooting
	};
	
	private AudioSource m_audioSource;
	
	private State m_state = State.RandomMove;
	
	/// <summary>
	/// Missiles in flight; a missile leaves this list only when FixedUpdate sees its m_hasCollided
	/// flag and hands it back to m_missileCache.
	/// </summary>
	private List<GameObject> m_missiles = new List<GameObject>();
	
	private AudioClip m_soundRocketFire;
	
	private PrefabCache m_missileCache;
	
	public GameObject m_playerShip;
	
	private RandomMoveAndMoveToPlayerStateData m_randomMoveStateData = new RandomMoveAndMoveToPlayerStateData();
	
	private List<BlinkingLight> m_blinkingLights = new List<BlinkingLight>();
	
	/// <summary>
	/// Pulses one child object's scale while enabled and shrinks it to zero scale while disabled;
	/// nothing changes unless Update is called each frame.
	/// </summary>
	private class BlinkingLight
	{
		float m_time = 0f;
		GameObject m_gameObject;
		Vector3 m_initialScale;
		
		private bool m_shouldBlink = false;
		
		public BlinkingLight(GameObject objectToScale)
		{
			m_gameObject = objectToScale;
			m_initialScale = m_gameObject.transform.localScale;
		}
		
		public void SetEnabled(bool enabled)
		{
			m_shouldBlink = enabled;
		}
		
		public void Update()
		{ 
			if(!m_shouldBlink)
			{ 
				m_gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
				return;
			} else
			{
				// m_time runs from 0 to 1 and maps to a triangle wave: 0.25 gives scale 0.5, 0.5
				// gives 1 and 0.75 gives 0.5, so the light grows and then shrinks within one
				// cycle.
				float scale = m_time<0.5f ? m_time*2f: 1f-(m_time-0.5f)*2f;
				Vector3 localScale = new Vector3(12f*scale, 7.5f*scale, 1.0f);
				m_gameObject.transform.localScale = NXMath.Mul(m_initialScale, localScale);
				// At 6 units per second of animation time, one cycle takes about a sixth of a
				// second; m_time is kept while blinking is off, so the light resumes mid-cycle.
				m_time+= Globals.GameScene.m_deltaTimeAnimation*6f;
				if(m_time>1.0f)	m_time = 0.0f;
			}
		}
	}
	
	
	/// <summary>
	/// Shared by RandomMove and MoveToPlayer; m_timeStateRunning is reset to zero at each
	/// hand-over, so each state times itself from the moment it is entered.
	/// </summary>
	private class RandomMoveAndMoveToPlayerStateData
	{
		public float m_timeStateRunning = 0.0f;
		public Vector2 m_velocity = new Vector2(0.0f, 0.0f);
		//the XZ plane point where this enemy missile merchine will move to:
		public Vector2 m_posToWhichMove = new Vector2(0f, 0f);
	}
	
	void Start()
	{
		m_randomTime = UnityEngine.Random.value*2.0f+1.0f;
		if(!m_playerShip)
		{ 
			NXMsg.Show("EnemyRayShooter.cs: set inspector 'player ship' var");
		}
		
		// Every direct child becomes a blinking light: off while roaming, on while closing in on
		// the player and firing.
		getBlinkingGameObjects();
		
		
		// This first target only steers the very first step: the large initial timer makes that
		// same step replace it with a random target, after the movement direction has already been
		// taken from it.
		m_randomMoveStateData.m_posToWhichMove = new Vector2(0f, m_zAxisMaxPos);  
		
		
		//cache.
		m_missileCache = new PrefabCache("Prefabs/enemy/missileHolder", null, 1);
		
		m_audioSource = NXHelpers.GetComp<AudioSource>(gameObject);
		
		m_soundRocketFire = (AudioClip)NXHelpers.LoadResource("sound/rocket fire");
	}
	
	void Update()
	{
		foreach(BlinkingLight light in m_blinkingLights)
		{
			light.Update();
		}
		
		
	}
	
	/// <summary>
	/// Reads the children only once, from Start, so children added later never blink.
	/// </summary>
	private void getBlinkingGameObjects()
	{
		for(int i=0; i<this.transform.childCount; ++i)
		{
			Transform child= this.transform.GetChild(i);
			
			BlinkingLight light = new BlinkingLight(child.gameObject);
			m_blinkingLights.Add(light);
		}
	}
	
	void FixedUpdate()
	{
		// Returns at most one flagged missile per step; the break follows the RemoveAt, so this
		// loop never reads the shortened list.
		for(int i=0; i<m_missiles.Count; ++i)
		{
			GameObject thisMissile = m_missiles[i];
			EnemyMissile thisMissileScript = NXHelpers.GetComp<EnemyMissile>(thisMissile);
			
			if(!thisMissileScript.m_hasCollided)
			{
				continue;
			}
			
			m_missiles.RemoveAt(i);
			m_missileCache.DestroyObject(thisMissile);
			break;
		}
		
		
		//destroy dead missiles
		for(int i=0; i<m_missiles.Count; ++i)
		{
			GameObject thisMissile = m_missiles[i];
			EnemyMissile thisMissileScript = NXHelpers.GetComp<EnemyMissile>(thisMissile);
			
			// EnemyMissile sets m_hasCollided on a trigger contact or after 2 seconds of flight; a
			// flagged missile goes back to the cache and off the list.
			if(thisMissileScript.m_hasCollided)
			{
				//remove it
				//destroy missile
				m_missileCache.DestroyObject(thisMissile);
				m_missiles.RemoveAt(i);
			}
		}
		
		
		// Cleanup runs before the state handler, so missiles fired during this step are first
		// checked on the next one.
		switch(m_state)
		{
		case State.Shooting:
		// StartShooting and Shooting share one handler, which starts the coroutine only in
		// StartShooting; FireMissiles switches to Shooting immediately.
		case State.StartShooting:			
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
	
	void OnDestroy()
	{
		// The cache is only created in Start, so it is still null if the object is destroyed
		// before Start runs.
		if (m_missileCache != null) {
			m_missileCache.DestroyCache();
		}
	}
	
	
	private void updateStateRandomMove()
	{
		foreach(BlinkingLight light in m_blinkingLights)
		{
			light.SetEnabled(false);
		}
		Vector2 diff = m_randomMoveStateData.m_posToWhichMove - new Vector2(this.transform.position.x, this.transform.position.z);
		// A new target is chosen after more than 1 second, or once the shooter is within about
		// 0.32 units of the old target (squared distance 0.1).
		if(m_timeFromLastRandomPosPointGeneration>1f || diff.sqrMagnitude<0.1f)
		{
			m_timeFromLastRandomPosPointGeneration = 0f;
			setNewRandomMoveTarget();
		}
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
		if(diff.sqrMagnitude>0.1f)
		{	
			Vector2 diffN = diff.normalized;
			// Moves at 20 units per second in the XZ plane and leaves y unchanged.
			this.transform.position += new Vector3(diffN.x, 0f, diffN.y)*Globals.GameScene.m_deltaTimePhysics*20f;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		if(m_randomMoveStateData.m_timeStateRunning>m_randomTime)
		{
			m_randomMoveStateData.m_timeStateRunning = 0f;
			m_state = State.MoveToPlayer;
		}
	}
	
	private void setNewRandomMoveTarget()
	{
		// x is spread between -m_xAxisMaxPos and m_xAxisMaxPos, and z between m_zAxisMinPos and
		// m_zAxisMaxPos; random values 0.25 and 0.5 give (-5, 65) with the default fields.
		m_randomMoveStateData.m_posToWhichMove = new Vector2(-m_xAxisMaxPos + m_xAxisMaxPos*2f*UnityEngine.Random.value, m_zAxisMinPos + (m_zAxisMaxPos-m_zAxisMinPos)*UnityEngine.Random.value);
	}
	
	private void updateStateMoveToPlayer()
	{
		foreach(BlinkingLight light in m_blinkingLights)
		{
			light.SetEnabled(true);
		}
		// Aims m_zAxisMoveToPlayerPos units ahead of the player along z: a ship at x 3, z 0 gives
		// the target (3, 70).
		Vector2 target = NXMath.XZ(m_playerShip.transform.position) + new Vector2(0f, m_zAxisMoveToPlayerPos);
		Vector2 diff = target - new Vector2(this.transform.position.x, this.transform.position.z);
		 
		m_timeFromLastRandomPosPointGeneration += Globals.GameScene.m_deltaTimePhysics;
		// Stops within 1 unit of the target; otherwise it moves at 50 units per second, faster
		// than roaming.
		if(diff.sqrMagnitude>1f)
		{	
			Vector2 diffN = diff.normalized;
			this.transform.position += new Vector3(diffN.x, 0f, diffN.y)*Globals.GameScene.m_deltaTimePhysics*50f;
		}
		
		m_randomMoveStateData.m_timeStateRunning += Globals.GameScene.m_deltaTimePhysics;
		// Leaves after 0.7 seconds whether or not the target was reached.
		if(m_randomMoveStateData.m_timeStateRunning>0.7f)
		{
			m_randomMoveStateData.m_timeStateRunning = 0f;
			m_state = State.StartShooting;
		}
	}
	
	private void updateStateShoot()
	{		
		foreach(BlinkingLight light in m_blinkingLights)
		{
			light.SetEnabled(true);
		}
		if(m_state == State.StartShooting) 
		{ 
			StartCoroutine(FireMissiles());
		}
	}
	
	/// <summary>
	/// Fires the missiles. Fires 3 missiles per volley.
	/// </summary>
	/// <returns>Enumerator(not used).</returns>
	IEnumerator FireMissiles()
	{
		// Set before the first yield, so later FixedUpdate steps see Shooting and do not start a
		// second volley while this one runs.
		m_state = State.Shooting;
		float timeBetweenShotsInSeconds = 1f;
		//1
		
		GameObject missileHolder1 = m_missileCache.InstantiateObject();
		EnemyMissile missileScript1 = NXHelpers.GetComp<EnemyMissile>(missileHolder1);							
		missileScript1.m_parentCache = m_missileCache;
		missileScript1.m_objectToTarget = this.m_playerShip.transform;
		missileHolder1.transform.position = this.transform.position;
		// PrepareToShoot clears the collided flag and restarts the flight timer, so a reused
		// cached missile starts fresh; the three shots start left, straight and right (x -45, 0,
		// 45) with the same upward y of 40.
		missileScript1.PrepareToShoot(new Vector3(-45f, 40f, 0f));
		
		m_missiles.Add(missileHolder1);
		
		m_audioSource.PlayOneShot(m_soundRocketFire);
	
		
		
		// Two half-second waits make one second between shots, so a volley spans about 2 seconds.
		yield return new WaitForSeconds(timeBetweenShotsInSeconds*0.5f);
		yield return new WaitForSeconds(timeBetweenShotsInSeconds*0.5f);
		
	
		
		//2
		
		GameObject missileHolder2 = m_missileCache.InstantiateObject();
		EnemyMissile missileScript2 = NXHelpers.GetComp<EnemyMissile>(missileHolder2);							
		missileScript2.m_parentCache = m_missileCache;
		missileScript2.m_objectToTarget = this.m_playerShip.transform;
		missileHolder2.transform.position = this.transform.position;
		missileScript2.PrepareToShoot(new Vector3(0f, 40f, 0f));
		m_missiles.Add(missileHolder2);
		
		m_audioSource.PlayOneShot(m_soundRocketFire);
		yield return new WaitForSeconds(timeBetweenShotsInSeconds*0.5f);
		yield return new WaitForSeconds(timeBetweenShotsInSeconds*0.5f);
		
		//3

		GameObject missileHolder3 = m_missileCache.InstantiateObject();
		EnemyMissile missileScript3 = NXHelpers.GetComp<EnemyMissile>(missileHolder3);							
		missileScript3.m_parentCache = m_missileCache;
		missileScript3.m_objectToTarget = this.m_playerShip.transform;
		missileHolder3.transform.position = this.transform.position;
		missileScript3.PrepareToShoot(new Vector3(45f, 40f, 0f));

		m_missiles.Add(missileHolder3);
		m_audioSource.PlayOneShot(m_soundRocketFire);
		
		// Only reached after the third shot, so the shooter stays in Shooting, without moving, for
		// the whole volley.
		m_state = State.RandomMove;
	}
	
	
}
