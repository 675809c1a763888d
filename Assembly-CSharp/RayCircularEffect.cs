/*
 * Each frame passes the scene's animation time to the material's _gameTime.
 */
using UnityEngine;

public class RayCircularEffect : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
		gameObject.renderer.material.SetFloat("_gameTime",Globals.GameScene.m_animationTime);
	}
}
