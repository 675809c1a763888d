/*
 * Spawns one copy of an assigned particle system for each direct child of this object. Each copy
 * is placed at its child's position and rotation with emission on, and is then parented to that
 * child so it moves with it. The copies go into a list in child order, which the parenting loop
 * and OnDestroy read back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChildParticleAttacher : MonoBehaviour
{
	public ParticleSystem m_particleSystem;

	private ArrayList m_particleSystems = new ArrayList ();
	
	void Start ()
	{
		NXHelpers.Msg ("Error", "Script ChildParticleAttacher: DONT USE THIS SCRIPT IT CAUSES UNITY TO CRASH, NO IDEA WHY");
	
		// Only a missing system stops setup; the checks below it log and carry on.
		if (m_particleSystem == null)
		{
			NXHelpers.Msg ("Error", "Script ChildParticleAttacher: no Particle System set");
			return;
		}
		if (m_particleSystem.gameObject == gameObject)
		{
			NXHelpers.Msg ("Error", "Script ChildParticleAttacher: the particle system must not be a component of the same objects as this script");
		}
		if (transform.childCount == 0)
		{
			NXHelpers.Msg ("Error", "Script ChildParticleAttacher: the object that has this script must have child objects");
		}

		// create particle systems
		for (int i = 0; i < transform.childCount; i++)
		{
			ParticleSystem particleSystem = (ParticleSystem)GameObject.Instantiate (
					m_particleSystem.particleSystem, 
					transform.GetChild(i).position, 
					transform.GetChild(i).rotation);
			
			particleSystem.enableEmission = true;
			m_particleSystems.Add (particleSystem);
		}

		// Pairs list entry i with child i, which relies on the first loop having added exactly one
		// entry per child in the same order.
		for (int i = 0; i < transform.childCount; i++)
		{
			ParticleSystem particleSystem = (ParticleSystem)m_particleSystems[i];
			// Setting parent keeps the copy's world pose, which already matches the child's.
			particleSystem.transform.parent = transform.GetChild(i).transform;
		}
	}

	void OnDestroy()
	{

		// Passes each stored copy to DestroyObject when this object is destroyed.
		foreach (ParticleSystem particleSystem in m_particleSystems)
		{
			DestroyObject(particleSystem);
		}
	}
}
