using UnityEngine;
using System.Collections.Generic;

/* to draw a line, add DebugDraw.DrawLine(a, b, c); anywhere in the code. */
/** Class to make gizmo lines visible to everyone for debug
*/
public static class DebugDraw
{
	/// <summary>
	/// Callers read the shared line list and the Z value; lines stay in the list until something
	/// else clears it.
	/// </summary>
	public static float m_lineDrawZCoordinate = -0.5f;
	[System.Serializable]
	public class Line 
	{
		public Vector3 a;
		public Vector3 b;
		public Color color = Color.white;
		
		public Line(Vector3 A, Vector3 B, Color Color)
		{
			a = A;
			b = B;
			color = Color;
		}
	}
	/// <summary>
	/// Adds the line to the shared list; the call does not draw it.
	/// </summary>
	public static void DrawLine(Vector3 a, Vector3 b, Color c)
	{	
		m_linesToDraw.Add(new Line(a, b, c));
	}
	
	public static List<Line> m_linesToDraw = new List<Line>();
}
