/*
 * Spins the object about world X at minus 10 degrees per unit of physics time.
 */
using UnityEngine;

public class SphereTrackScript : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		transform.rotation = Quaternion.AngleAxis(-Globals.GameScene.m_physicsTime*10, new Vector3(1.0f,0.0f,0.0f)) *
							 Quaternion.AngleAxis(0, new Vector3(0.0f,1.0f,0.0f)); 

	}
}
