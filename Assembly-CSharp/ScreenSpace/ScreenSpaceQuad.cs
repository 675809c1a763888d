/*
 * Keeps a quad facing along a camera just beyond its near clip plane and gives its shader, through
 * _Scale, the near plane's size in world units. The size is measured once in Start, so later
 * camera changes are not picked up. LateUpdate follows the camera after other updates have moved
 * it and feeds a random _MyTime each frame.
 */
using UnityEngine;

namespace ScreenSpace
{
	public class ScreenSpaceQuad : MonoBehaviour 
	{
		public Camera m_camera; // camera that quad follows automatically by applying proper position and rotation
		public float m_additionalZOffset = 0.0001f;
		public float m_additionalScale = 0.0001f;
		
		float m_scaleX = 1.0f;
		float m_scaleY = 1.0f;
		
		// Use this for initialization
		void Start () 
		{	
			if(m_camera==null)
				NXMsg.Show("Error: ScreenSpaceQuad: camera not set, "+name);
				
			if(!renderer.material.HasProperty("_Scale"))
				NXMsg.Show("Error: ScreenSpaceQuad: the given material shader must have a '_Scale' property (even if you don't need it, for consistency: "+name);
			
			// Each difference spans half the viewport width or height at near-plane depth, so
			// doubling gives the full extent, enlarged slightly by m_additionalScale.
			Vector3 v1 = m_camera.ViewportToWorldPoint(new Vector3(1.0f,0.0f,m_camera.nearClipPlane)) - m_camera.ViewportToWorldPoint(new Vector3(0.5f,0.0f,m_camera.nearClipPlane));
			Vector3 v2 = m_camera.ViewportToWorldPoint(new Vector3(0.0f,1.0f,m_camera.nearClipPlane)) - m_camera.ViewportToWorldPoint(new Vector3(0.0f,0.5f,m_camera.nearClipPlane));
			
			m_scaleX = v1.x*2*(1.0f+m_additionalScale);
			m_scaleY = v2.y*2*(1.0f+m_additionalScale);
			
			renderer.material.SetVector("_Scale",new Vector4(m_scaleX,m_scaleY,1,1));
		}
		
		void LateUpdate() 
		{
			Vector3 cameraPos = m_camera.transform.position;
			transform.rotation = m_camera.transform.rotation;
			// With near plane 0.3 and offset 0.0001 the quad sits 0.30003 in front of the camera.
			transform.position = cameraPos+m_camera.transform.forward*m_camera.nearClipPlane*(1.0f+m_additionalZOffset);
			renderer.material.SetFloat("_MyTime",Random.value);
		}
	}
}
