using UnityEngine;

public class OpponentBeamRayTexScroll : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Shader time is fed straight from the game's animation clock, so pausing that clock stops
	    // the scroll.
	    gameObject.renderer.material.SetFloat("_gameTime", Globals.GameScene.m_animationTime);
	}
}
