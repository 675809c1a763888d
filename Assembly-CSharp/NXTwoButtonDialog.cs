/*
 * Shows a centred modal box with two buttons over a screen-wide darkening texture, using Unity's
 * immediate-mode GUI. OnGUI only records a click in a flag. The next Update acts on that flag,
 * opening a fixed web address for the first button or quitting the application for the second, and
 * then clears both flags. Sizes and positions are fractions of the screen or of the dialog, so the
 * layout follows the resolution.
 */
using System;
using UnityEngine;

public class NXTwoButtonDialog : MonoBehaviour {

	public string Button1Text = System.String.Empty;
	public string Button2Text = System.String.Empty;
	public GUIStyle m_buttonStyle;
	public GUIStyle m_textStyle;
	public GUIStyle m_boxStyle;
	public Texture2D m_backgroundBlackenTexture = null;
	public float m_dialogNormalizedWidth = 0.5f;
	public float m_dialogNormalizedHeight = 0.3f;
	
	public float m_dialogButton1NormPosX = 0.1f;
	public float m_dialogButton2NormPosX = 0.5f;
	public float m_dialogButtonNormYPos;
	
	public float m_dialogButtonWidth = 0.2f;
	public float m_dialogButtonHeight = 0.2f;
	
	private bool m_button1Pressed = false;
	private bool m_button2Pressed = false;
	
	void Start() {
		if (m_backgroundBlackenTexture == null) {
			NXMsg.Show("Error: NXTwoButtonDialog: you didn't set background blackening texture, game object: "
				+ name);
		}
	}
	
	void Update() {
		if (m_button1Pressed) {
			Application.OpenURL("http://studio.example/");
		}
		if (m_button2Pressed) {
			Application.Quit();
		}
		m_button1Pressed = false;
		m_button2Pressed = false;
	}
	
	void OnGUI() {
		// A negative depth draws this dialog in front of GUI drawn with a higher depth.
		GUI.depth = -1;
		float width = m_dialogNormalizedWidth * Screen.width;
		float height = m_dialogNormalizedHeight * Screen.height;
		// Centres the box: a width fraction of 0.5 on a 1920-pixel screen gives 960 pixels and a
		// left edge at 480.
		float selfX = (Screen.width - width) * 0.5f;
		float selfY = (Screen.height - height) * 0.5f;

		float buttonWidth = m_dialogButtonWidth * Screen.width;
		float buttonHeight = m_dialogButtonHeight * Screen.height;
		
		// Button positions are fractions of the dialog width relative to the group's left edge, so
		// 0.5 places the button's left edge at the middle of the box.
		float buttonPos1X = width * m_dialogButton1NormPosX;
		float buttonPos2X = width * m_dialogButton2NormPosX;
		// The vertical position is a fraction of the button height, not of the dialog: a 216-pixel
		// button with a value of 0.5 sits 108 pixels below the top of the box.
		float buttonPosY = buttonHeight * m_dialogButtonNormYPos;

		GUI.DrawTexture(new Rect(0, 0, Globals.m_screenWidth, Globals.m_screenHeight), m_backgroundBlackenTexture);
		
		GUI.BeginGroup(new Rect(selfX, selfY, width, height));
		GUI.Box(new Rect(0, 0, width, height), string.Empty, m_boxStyle);

		if (GUI.Button(new Rect(buttonPos1X, buttonPosY, buttonWidth, buttonHeight), Button1Text, m_buttonStyle)) {
			m_button1Pressed = true;
		}
		
		if (GUI.Button(new Rect(buttonPos2X, buttonPosY, buttonWidth, buttonHeight), Button2Text, m_buttonStyle)) {
			m_button2Pressed = true;
		}
		
		GUI.EndGroup();
	}
}
