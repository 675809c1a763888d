/*
 * Logs messages with an 'NX: ' prefix and silently drops every one after the tenth.
 */
using UnityEngine;

class NXMsg {
	static int m_numMessagesShow = 0;
	public static void Show(string msg)
    {
        m_numMessagesShow++;
        if (m_numMessagesShow > 10)
            return;

        Debug.Log("NX: " + msg);
    }
}
