/*
 * Shows queued text messages one at a time in the top-right corner of the screen. The queue is
 * static, so the Add methods and ClearAllMessages work without an instance; a PopupMessage
 * component's OnGUI does the drawing and its Update drops finished entries. Only the head of the
 * queue is shown. Its start time is stamped with real time on its first draw. Once its duration
 * has passed it is flagged, removed on the next Update, and the next message begins.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupMessage : MonoBehaviour {
	
	public GUIStyle m_style;
	private class Popup {
		public string m_popupMessage = string.Empty;
		public float m_popupStartTime = 0f;
		public float m_popupDuration = 0f;
		public float width = -1.0f;
		public float height = -1.0f;
		public bool killMe = false;

	}
	/// <summary>
	/// Nothing is drawn unless some PopupMessage component's OnGUI runs; without one, added
	/// messages just accumulate.
	/// </summary>
	private static List<Popup> m_activePopups = new List<Popup>();

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_activePopups.Count > 0) {
			Popup firstPopup = m_activePopups[0];
			if (firstPopup.killMe) {
				m_activePopups.RemoveAt(0);
			}
		}
	}


	void OnGUI() {
		drawPopupMessages(m_style);
		GUI.depth = -100;
	}

	public static void AddPopupMessage(string message, float duration) {
		Popup newPopupMessage = new Popup();
		newPopupMessage.m_popupMessage = message;
		newPopupMessage.m_popupStartTime = 0f;
		newPopupMessage.m_popupDuration = duration;
		m_activePopups.Add(newPopupMessage);
	}
	
	public static void ClearAllMessages() {
		m_activePopups.Clear();
	}

	public static void AddPopupMessage(string message, float duration, float widthNormalized, float heightNormalized) {
		Popup newPopupMessage = new Popup();
		newPopupMessage.m_popupMessage = message;
		newPopupMessage.m_popupStartTime = 0f;
		newPopupMessage.m_popupDuration = duration;
		newPopupMessage.width = widthNormalized;
		newPopupMessage.height = heightNormalized;
		m_activePopups.Add(newPopupMessage);
	}
	
	private static void drawPopupMessages(GUIStyle style) {
		if (m_activePopups.Count > 0) {
			Popup firstPopup = m_activePopups[0];
			// A start time of zero means the message has not been shown yet; real time is used, so
			// the duration ignores Time.timeScale.
			if (firstPopup.m_popupStartTime < 0.0001f) {
				firstPopup.m_popupStartTime = Time.realtimeSinceStartup;
			}
			// A message first drawn at 10 seconds with a duration of 3 stays visible until real
			// time reaches 13.
			if (firstPopup.m_popupStartTime > 0.0001f && firstPopup.m_popupStartTime + firstPopup.m_popupDuration > Time.realtimeSinceStartup) {
				Rect popupRect = new Rect();
				popupRect.width = Screen.width * 0.35f;
				popupRect.height = popupRect.width * 0.25f;
				if (firstPopup.width > 0.0f) {
					popupRect.width = Screen.width * firstPopup.width;
				}
				if (firstPopup.height > 0.0f) {
					popupRect.height = Screen.height * firstPopup.height;
				}
				
				popupRect.width = style.CalcSize(new GUIContent(firstPopup.m_popupMessage)).x + Screen.width * 0.05f;

				// Flush with the right edge: text 200 pixels wide on a 1000-pixel screen gives a
				// width of 250 and an x of 750.
				popupRect.x = Screen.width - popupRect.width;
				popupRect.y = 0f;

				GUI.Box(popupRect, firstPopup.m_popupMessage, style);						
			} else {
				firstPopup.killMe = true;
			}
		}
	}
}
