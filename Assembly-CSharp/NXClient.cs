/*
 * Draws a small legacy-networking GUI with a status label, a button that connects as a client to
 * connectionIP:connectionPort, and a disconnect button.
 */
using UnityEngine;

public class NXClient : MonoBehaviour
{
	public string connectionIP = "127.0.0.1";
	public int connectionPort = 25001;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	}

	void OnGUI()
	{
		GUI.depth = 0;
		// Every state other than Disconnected, including one still connecting, is shown as
		// Connected.
		if (Network.peerType == NetworkPeerType.Disconnected) 
			GUI.Label(new Rect(10, 70, 200, 20), "Status: Disconnected");
		else 
			GUI.Label(new Rect(10, 70, 200, 20), "Status: Connected");
			
		if (GUI.Button(new Rect(10, 110, 120, 20),"Client Connect"))
			Network.Connect(connectionIP, connectionPort);

		if (GUI.Button(new Rect(10, 150, 120, 20),"Disconnect"))
			Network.Disconnect(200);
	}
}
