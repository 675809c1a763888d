/*
 * Static helpers used across the game: screenshot saving, array shuffling, transform copying,
 * prefab and resource loading with logged failures, a message queue, and touch and screen math.
 * The touch helpers convert device touch positions, whose origin is bottom-left, to the GUI's
 * top-left origin, optionally rescale them, and test them against rectangles. The screen-edge
 * helpers derive world bounds from the orthographic camera in Globals.GameScene.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class NXHelpers : MonoBehaviour {
	public enum NXTouchType
	{
		None, Begin, Ended, Pressed
	}

	/// <summary>
	/// Msg only appends 'title: message' strings here; this file never reads or clears the queue.
	/// </summary>
	public static ArrayList m_messageQueue = new ArrayList();

	public static void TakeScreenshotPNGAndSaveToFile(string fileName)
	{
		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Reads from the currently active render target, so the result depends on when in the
		// frame the method is called.
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		byte[] screenshot = texture.EncodeToPNG();
		Destroy(texture);
        // fileName is appended to the folder path as is, so it must carry its own leading
        // separator.
        File.WriteAllBytes(Application.persistentDataPath + fileName, screenshot);
	}

	/// <summary>
	/// Swaps each slot with a random slot at or after it (Fisher-Yates), shuffling in place; a new
	/// System.Random per call means two calls in quick succession can share a seed.
	/// </summary>
	public static void MixArray(int[] array)
	{
		System.Random rand = new System.Random();
		for (int a = 0; a < array.Length; a++)
		{
			int newPositionInArray = rand.Next(a, array.Length);
			int temp = array[a];
			array[a] = array[newPositionInArray];
			array[newPositionInArray] = temp;
		}
	}

	public static void CopyXForm(Transform dest, Transform src)
	{
		// Copies world position and rotation but local scale, so the result differs when the two
		// parents are scaled differently.
		dest.position = src.position;
		dest.rotation = src.rotation;
		dest.localScale = src.localScale;
	}

	public static void Msg(string title, string msg)
	{
		m_messageQueue.Add(title + ": " + msg);
	}

	/// <summary>
	/// Failures are logged through NXMsg; a path that loads nothing returns null.
	/// </summary>
	public static GameObject InstantiatePrefab(string prefab)
	{
		if (prefab == null)
			NXMsg.Show("NXHelpers::InstantiatePrefab: Null string argument");
		
		UnityEngine.Object go_ = Resources.Load (prefab);
		if (go_ == null)
		{
			NXMsg.Show("NXHelpers::InstantiatePrefab:Can't load prefab: '" + prefab + "', make sure path is correct");
			return null;
		}

		// Resources.Load returns a plain Object, and this cast assumes the resource is a
		// GameObject.
		GameObject go = (GameObject)GameObject.Instantiate (go_);
		if (go == null)
			NXMsg.Show("NXHelpers::InstantiatePrefab:Can't load prefab: '" + prefab + "', make sure path is correct");

		return go;
	}

	public static T GetComp<T>(GameObject o) where T : Component
	{
		T Comp = o.GetComponent<T>();
		// Unity's bool conversion treats a missing component as false; the null result is still
		// returned, so callers must check it.
		if (!Comp)
			NXMsg.Show("NXHelpers::NXHelpers.GetComp: game object '" + o.name + "' doesn't have component: " + typeof(T).ToString());

		return Comp;
	}

	public static UnityEngine.Object LoadResource(string path)
	{
		UnityEngine.Object obj = Resources.Load(path);
		if (!obj)
			NXMsg.Show("NXHelpers::LoadResource: resource '" + path + "' not found");

		return obj;
	}

	public static Vector2 ConvertTouchPosToUnityGUICoords(Vector2 touchPos, float actualScreenHeight, Vector2 inverseGuiScale)
	{
		Vector2 convertedPos = touchPos;
		// Example: with a screen height of 800, a touch at y = 100 becomes y = 700 measured from
		// the top.
		convertedPos.y = actualScreenHeight - convertedPos.y;

		// NXMath.Mul then combines the flipped point with inverseGuiScale to reach the GUI's own
		// coordinates.
		convertedPos = NXMath.Mul (convertedPos, inverseGuiScale);
		return convertedPos;
	}

	/// <summary>
	/// Same conversion without any scaling, and here the flip is optional.
	/// </summary>
	public static Vector2 ConvertTouchPosToUnityGUICoords(Vector2 touchPos, float actualScreenHeight, bool flipY)
	{
		Vector2 convertedPos = touchPos;
		if (flipY)
			convertedPos.y = actualScreenHeight - convertedPos.y;

		return convertedPos;
	}

	public static Vector2 ComputeWorldCoordinatesAtTopRightEdge()
	{
		// An orthographic camera's half-height is orthographicSize and its half-width is that
		// times the aspect ratio; for example, size 5 and aspect 1.6 give (8, 5).
		float x = Globals.GameScene.m_aspectRatio * Globals.GameScene.m_camera.orthographicSize;
		float y = Globals.GameScene.m_camera.orthographicSize;
		return new Vector2 (x, y);
	}

	public static bool IsPointInWorldCoordinatesOutsideOfScreen(Vector2 p)
	{
		Vector2 max = ComputeWorldCoordinatesAtTopRightEdge ();
		// Bounds are taken as symmetric about the origin, and points exactly on an edge count as
		// inside.
		return (p.x > max.x || p.x < -max.x || p.y < -max.y || p.y > max.y);
	}

	public static System.Collections.Generic.List<NXTouchType> IsAnyTouchOnRect(Rect rectInMyGuiCoords, float actualScreenHeight, Vector2 inverseGuiScale)
	{
		System.Collections.Generic.List<NXTouchType> types = new System.Collections.Generic.List<NXTouchType> ();

		for (int t = 0; t < Input.touchCount; t++)
		{
			Touch touch = Input.touches[t];

			if (rectInMyGuiCoords.Contains(ConvertTouchPosToUnityGUICoords(touch.position, actualScreenHeight, inverseGuiScale)))
			{
				// One entry per touch inside the rect, so the list is empty when there are none;
				// Canceled touches give None.
				if (touch.phase == TouchPhase.Began)
					types.Add(NXTouchType.Begin);
				else if (touch.phase == TouchPhase.Ended)
					types.Add(NXTouchType.Ended);
				else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					types.Add(NXTouchType.Pressed);
				else
					types.Add(NXTouchType.None);
			}
		}

		return types;
	}

	/// <summary>
	/// Checks touches only, never the mouse, so it always returns false on devices without touch
	/// input.
	/// </summary>
	public static bool IsTouchInRect(Rect rectInMyGuiCoords, float actualScreenHeight, bool flipY = false)
	{
		for (int t = 0; t < Input.touchCount; t++)
		{
			Touch touch = Input.touches[t];

			bool isWithinRect = rectInMyGuiCoords.Contains(ConvertTouchPosToUnityGUICoords(touch.position, actualScreenHeight, flipY));
			if (isWithinRect)
				return true;
		}

		return false;
	}

	public static bool IsAnyUpTouchOnRect(Rect rectInMyGuiCoords, float actualScreenHeight, bool flipY = false)
	{
		for (int t = 0; t < Input.touchCount; t++)
		{
			Touch touch = Input.touches[t];
			// True only in the frame a touch is released, and only if its release point lies
			// inside the rect.
			if (rectInMyGuiCoords.Contains(ConvertTouchPosToUnityGUICoords(touch.position, actualScreenHeight, flipY)))
			{
				if (touch.phase == TouchPhase.Ended)
					return true;
			}
		}

		return false;
	}
}
