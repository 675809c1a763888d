/*
 * Warns through NXMsg at start when m_texture is unassigned; OnGUI draws nothing.
 */
using UnityEngine;

public class DevTexture : MonoBehaviour {

	public Texture2D m_texture;
	
	// Use this for initialization
	void Start () 
	{
		if(m_texture==null)
		{
			NXMsg.Show("DevTexture is null");
		}
	}

	void OnGUI()
	{
	}
}
