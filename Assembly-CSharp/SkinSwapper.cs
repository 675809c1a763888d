/*
 * Switches skins, each a set of GameObjects: SetSkin activates only the chosen set, swaps textures
 * through TextureSwapper, then sets camera background and fog colors for the two handled IDs.
 * Start applies m_initialSkinID, which SetSkin overwrites so it holds the current skin.
 */
using System;

using UnityEngine;

public class SkinSwapper : MonoBehaviour 
{
	public int 				m_initialSkinID;
	public TextureSwapper	m_textureSwapper;
	
	[System.Serializable]
	public class SkinGameObjects
	{
		public GameObject[] m_gameObjectsToActivate;
		public void SetActiveAll(bool active)
		{
			for(int i=0; i<m_gameObjectsToActivate.Length; ++i)
				m_gameObjectsToActivate[i].SetActive(active);
		}
	};
	public SkinGameObjects[] m_skins;
	
	public GameObject m_vignette;
	public GameObject m_camera;
	
	public void SetSkin(int id)
	{
		m_initialSkinID = id;
		
		// An out-of-range ID only shows a message; the loop below then activates no skin at all.
		if(id<0 || id>=m_skins.Length)
			NXMsg.Show("Error: SkinSwapper::handleSpecialCases: invalid ID: too large or negative");

		for(int i=0;i<m_skins.Length;++i)
			m_skins[i].SetActiveAll(id==i);
			
		// The swap reaches active objects only, so it follows the switch.
		m_textureSwapper.SwapTextures(id);

		handleSpecialCases(id);
	}
	
	void handleSpecialCases(int id)
	{
		if(id!=0 && id !=1)
			NXMsg.Show("Error: SkinSwapper::handleSpecialCases: invalid ID or not implemented");
			
		// ID 0 picks one color and every other ID the other; fog reuses the same color with alpha
		// 1.
		if(id==0)
			NXHelpers.GetComp<Camera>(m_camera).backgroundColor = new Color(0.243137255f,	0.129411765f,	0.129411765f,0.01960784f);
		else
			NXHelpers.GetComp<Camera>(m_camera).backgroundColor = new Color(0.247058824f,	0.317647059f,	0.419607843f,0.01960784f);

		if(id==0)
			RenderSettings.fogColor = new Color(0.243137255f,	0.129411765f,	0.129411765f,1.0f);
		else
			RenderSettings.fogColor = new Color(0.247058824f,	0.317647059f,	0.419607843f,1.0f);


	}
	
	void Start()
	{
		if(m_textureSwapper==null)
			NXMsg.Show("Error: SkinSwapper: texture swapper not set");
		
		if(m_vignette==null || m_camera==null)
			NXMsg.Show("Error: SkinSwapper: special case game objects not set");
		
		SetSkin(m_initialSkinID);
	}
	void Update () 
	{
	}
}
