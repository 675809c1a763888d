/*
 * Draws a legacy-networking GUI with a connection status label and a button that starts a server
 * on connectionPort for up to 32 connections, without NAT punchthrough.
 */
using UnityEngine;

public class NXServer : MonoBehaviour
{
	public string connectionIP = "127.0.0.1";
	public int connectionPort = 25001;
	float m_updateClientTimer = 0.0f;

	void Start ()
	{
		
	}
	
	void Update ()
	{
	}
	
	void OnGUI()
	{
		GUI.depth = 0;
		if (Network.peerType == NetworkPeerType.Disconnected) 
			GUI.Label(new Rect(10, 70, 200, 20), "Status: Disconnected");
		else 
			GUI.Label(new Rect(10, 70, 200, 20), "Status: Connected");

		if (GUI.Button(new Rect(10,50,120,20),"Initialize Server"))
			Network.InitializeServer(32, connectionPort,false);
	}
}
