using UnityEngine;
using System;


/** The script is attached to EnemyMissile prefab - missile is created by EnemyMissileShooter, which then fires the missile at the player ship.
The missile gets its initial velocity from EnemyMissileShooter via PrepareToShoot, and the velocity is then steered towards its target's position.
m_objectToTarget contains the reference of the player ship, and is set by EnemyMissileShooter.
The missile is rotated along its velocity, and its child 'missile' is spun around its own axis.
While the crash screen is shown, the missile is deactivated. When it touches anything, m_hasCollided is set to true
for the missile to be deleted by EnemyMissileShooter. After 2 seconds of flight the missile is flagged the same way, so the shooter returns it to the cache.
*/
[Serializable]
public class EnemyMissile: MonoBehaviour
{
	public bool m_hasCollided = false;
	
	[HideInInspector]
	public Transform m_objectToTarget;
	
	private GameObject m_missileGameObject;
	private Vector3 m_velocity = new Vector3(0f,0f,0f);
	private float m_timeSinceShoot = 0f;
	
	private AudioClip m_soundRocketFly;
	private bool m_playSound = false;
	public PrefabCache m_parentCache;
	
	public GameObject MissileGameObject{	get { return m_missileGameObject; } }
	
	//resets the logic
	public void PrepareToShoot(Vector3 initialVelocity)
	{
		// A cached missile is reused, so every flight value is reset here. OnEnable calls this
		// with zero velocity before the shooter sets the real one.
		m_hasCollided = false;
		m_velocity = initialVelocity;
		m_timeSinceShoot = 0;
		m_playSound = true;
	}
	
	void OnEnable () {
		PrepareToShoot(new Vector3(0f, 0f, 0f));
	}
	


	// Use this for initialization
	void Start () 
	{
		m_missileGameObject = this.transform.FindChild("missile").gameObject;
		if(m_missileGameObject==null || m_missileGameObject.transform.parent != this.transform)
		{ 
			NXMsg.Show("Error: EnemyMissile: the object with this script must have a child named 'missile' (the actual mesh etc..) which will be rotated like a missile");
		}
		m_soundRocketFly = (AudioClip)NXHelpers.LoadResource("sound/rocket incoming");
		
		
	}
	
	// Called once per physics step
	void FixedUpdate () 
	{
		// This deactivates the missile once the crash screen is up. FixedUpdate stops with it, so
		// it stays inactive until re-enabled elsewhere.
		this.gameObject.SetActive(!Globals.GameScene.m_showCrashScreen);
		// Subtracting (0,0,-1) aims one unit further along +Z than the target's position.
		Vector3 targetPos = m_objectToTarget.transform.position - new Vector3(0f, 0f, -1f);
		Vector3 targetDirection = (targetPos - this.transform.position).normalized;
		// Steering mixes a pull toward the target with decay of the old velocity. At dt = 0.02 the
		// old velocity keeps 90% per step and gains 2% of max speed toward the target, so the
		// starting sideways velocity fades within about a second.
		m_velocity = targetDirection*Globals.variables.m_missileMaxSpeed*Globals.GameScene.m_deltaTimePhysics + m_velocity*(1f - Globals.GameScene.m_deltaTimePhysics*5.0f);
		rigidbody.velocity = m_velocity;
		Vector3 missiledir = new Vector3(0f,0f,-1f);
		// Below speed 1 the direction is unstable, so the missile keeps facing -Z.
		if(rigidbody.velocity.sqrMagnitude>1f) missiledir = rigidbody.velocity.normalized;
	
		m_timeSinceShoot += Globals.GameScene.m_deltaTimePhysics;
		// The whole holder rolls slowly over flight time, while the child mesh spins fast on
		// physics time.
		this.transform.rotation = Quaternion.LookRotation(missiledir) * Quaternion.AngleAxis(m_timeSinceShoot*100f, new Vector3(0f, 0f, 1f));
		m_missileGameObject.transform.localRotation = Quaternion.AngleAxis(Globals.GameScene.m_physicsTime*600f, new Vector3(0f, 0f, 1f));
		
		// The fly-by sound plays once per flight, the first time the missile comes within z 14.
		if(this.transform.position.z<14f && m_playSound)
		{
			AudioSource.PlayClipAtPoint(m_soundRocketFly, this.transform.position);
			m_playSound = false;
		}
		
		
		// Missiles are returned to the cache after 2 seconds of flight, whether or not they hit
		// anything: the shooter that lists them returns them, as it does a hit.
		if(m_timeSinceShoot>2.0f)
		{
			 m_hasCollided = true;
		}
	}
	
	/// <summary>
	/// Any trigger contact flags a hit; the shooter returns flagged missiles to the cache.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		m_hasCollided = true;
	}
}
