using UnityEngine;

public class OpponentBeamGroundTexScroll : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // The shader time scrolls 12 times faster than the ray's.
	    gameObject.renderer.material.SetFloat("_gameTime", Globals.GameScene.m_animationTime*12);
	}
}
