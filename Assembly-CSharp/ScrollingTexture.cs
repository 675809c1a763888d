/*
 * Scrolls the first material's main and illumination textures by a UV offset that grows each frame
 * by speed times the global z-velocity multiplier times the animation delta time.
 */
using UnityEngine;
[System.Serializable]
public class ScrollingTexture: MonoBehaviour
{
	public Vector2 m_scrollSpeedMultiplier = new Vector2(1.0f, 1.0f);
	
	private Vector2 m_uvOffset = new Vector2(0.0f, 0.0f);

	void Start ()
	{	
	}

	void Update ()
	{
		m_uvOffset += m_scrollSpeedMultiplier * Globals.variables.m_zVelocityMultiplier * Globals.GameScene.m_deltaTimeAnimation;

		// renderer.materials gives this renderer its own material copies, so other objects that
		// share the material do not scroll.
		renderer.materials[0].SetTextureOffset("_MainTex", m_uvOffset);
		renderer.materials[0].SetTextureOffset("_Illum", m_uvOffset);
	}
}
