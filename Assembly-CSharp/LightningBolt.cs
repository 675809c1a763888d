using UnityEngine;

public class LightningBolt : MonoBehaviour {
	
	private float m_time;
	private Material m_material;

	// Use this for initialization
	void Start () {
		// renderer.material gives this object its own material copy, so each bolt gets its own
		// seed in [0, 10).
		m_material = renderer.material;
		m_material.SetFloat("_StartSeed", Random.value*10.0f);
	}
	
	// Update is called once per frame
	void Update () {
		m_material.SetFloat("_MyTime", m_time);
		m_time += Time.deltaTime;
		// _MyTime loops from 0 to 1 once per second.
		if(m_time >= 1.0f)
			m_time = 0.0f;
	}
}
