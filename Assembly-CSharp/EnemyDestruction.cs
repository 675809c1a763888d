/*
 * Scatters an object's children outward after a delay, like debris from an exploding enemy. Start
 * fixes one direction per child by mixing a shared explosion direction with a random one. Update
 * moves each child along its direction, scaled by a velocity curve sampled at the time since the
 * delay ended. Both methods index children by position, so the set of children must stay the same
 * after Start.
 */
using UnityEngine;
[System.Serializable]
public class EnemyDestruction : MonoBehaviour
{
	public AnimationCurve m_velocityMulGraph = new AnimationCurve();
	
	public Vector3 m_localSpcExplDir = new Vector3(0.0f, 1.0f, 0.0f);
	public float m_velocityMultiplier = 1.0f;
	public float m_explDirVelRand = 0.0f;
	public float m_normDirRand = 0.0f;
	public float m_delayInSeconds = 0.0f;
	
	private float m_timer = 0.0f;
	private Vector3[] m_childExplodeDirections;
	
	void Start ()
	{
		if (transform.childCount == 0)
		{
			NXHelpers.Msg ("Error", "Script EnemyDestruction: the object that has this script must have child objects");
		}
		
		// Gives the curve a value of 1 at time 0; with no other keys, the speed then stays
		// constant.
		m_velocityMulGraph.AddKey (new Keyframe(0.0f, 1.0f));
		
		m_childExplodeDirections = new Vector3[transform.childCount];
		
		Vector3 outDir = m_localSpcExplDir.normalized;
		for (int c = 0; c < transform.childCount; c++)
		{
			Vector3 childOutDir = new Vector3(Random.Range(-1.0f, 1.0f) , Random.Range(-1.0f, 1.0f) , Random.Range(-1.0f, 1.0f));
			childOutDir.Normalize();
			
			// Stretches the shared direction by a random factor between 1 and 1 +
			// m_explDirVelRand; for example, 0.5 gives lengths from 1 to 1.5.
			Vector3 dirWithRand = outDir + outDir * Random.Range(0.0f, 1.0f) * m_explDirVelRand;
			
			
			// m_normDirRand blends toward the child's random unit direction: 0 keeps the shared
			// direction and 1 uses the random one fully.
			Vector3 dirWithSpecializedRand = Vector3.Lerp(dirWithRand, childOutDir, m_normDirRand);
			
			m_childExplodeDirections[c] = dirWithSpecializedRand;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		float deltaTime = Globals.GameScene.m_deltaTimeAnimation;
		
		if (m_timer >= m_delayInSeconds)
		{
			for (int c = 0; c < transform.childCount; c++)
			{
				Transform child = transform.GetChild(c);
				// Directions are stored in the child's local space, so a rotating child changes
				// its direction of travel.
				Vector3 dir = child.TransformDirection(m_childExplodeDirections[c]);
				
				Vector3 newPos = child.transform.position;
				newPos += dir * deltaTime * m_velocityMulGraph.Evaluate(m_timer - m_delayInSeconds) * m_velocityMultiplier;
				child.transform.position = newPos;
			}
		}
		
		m_timer += deltaTime;
	}
}
