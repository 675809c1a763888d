/*
 * Replaces the main texture of chosen materials across the scene: for each Swap, every GameObject
 * whose renderer material is named after the Swap's material plus " (Instance)" gets texture id
 * from that Swap's list. Start validates the setup, then applies m_initialTexturesToUse.
 */
using System;

using UnityEngine;

public class TextureSwapper : MonoBehaviour
{
	public GameObject bla;
	public int m_initialTexturesToUse;
	
	[System.Serializable]
	public class Swap
	{
		public Material m_material; // which material to swap
		public Texture[] m_textures;// which textures t swap  to substitute the original texture in 'material'
	};
	public Swap[] m_swaps; // all the swaps 
	
	public void SwapTextures(int id)
	{
		// Unity's FindObjectsOfType returns only active objects, so inactive ones keep their
		// texture.
		GameObject[] gameObjects = FindObjectsOfType<GameObject>();
		
	    for (int i = 0; i < m_swaps.Length; i++)
	    {
			Swap curSwap = m_swaps[i];
			
			// Reading renderer.material gives a per-renderer copy whose name has " (Instance)"
			// appended, which is what this matches.
			string materialNameToSearch = curSwap.m_material.name + " (Instance)";
	    
		    foreach (GameObject obj in gameObjects)
		    {
		        if (obj.renderer != null && obj.renderer.material != null && obj.renderer.material.name == materialNameToSearch)
		            obj.renderer.material.SetTexture("_MainTex",curSwap.m_textures[id]);
		    }
	    }
	}
	
	void Start()
	{
		checkValidity();
		
		SwapTextures(m_initialTexturesToUse);
	}
	
	void checkValidity()
	{
		// -1 means no Swap has been seen yet; the first Swap's texture count becomes the one every
		// later Swap must match.
		int numTextures = -1;
		
		for(int i=0; i<m_swaps.Length; ++i)
		{
			if(m_swaps[i].m_material==null)
				NXMsg.Show("Error: TextureSwapper: null material");
				
			if(numTextures==-1)
				numTextures = m_swaps[i].m_textures.Length;
			else
			if(numTextures != m_swaps[i].m_textures.Length)
				NXMsg.Show("Error: TextureSwapper: one swap doesn't have the same number of texture fields");
		
			for(int j=0; j<m_swaps[i].m_textures.Length; ++j)
				if(m_swaps[i].m_textures[j]==null)
					NXMsg.Show("Error: TextureSwapper: you didn't fill all textures");
		}
	}
}
