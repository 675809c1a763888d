/*
 * Builds a random track from a loaded model's children. Start pairs each child with a sibling
 * named after it plus "End", whose position serves as that segment's end offset, and hides the
 * template. It then places 30 random clones under this object, each starting where the previous
 * offset, scaled by this object's local scale, leads.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


[System.Serializable]
public class Trackgen : MonoBehaviour
{
	private string[] m_trackSectionsPrefabPaths = new string[]{
		"Prefabs/track/holeMiddleNarrow",
		"Prefabs/track/holeSquare",
		"Prefabs/track/holeTriBack",
		"Prefabs/track/holeTriFw",
		"Prefabs/track/holeX",
		"Prefabs/track/leftFast",
		"Prefabs/track/leftSlow",
		"Prefabs/track/narrowLeft",
		"Prefabs/track/narrowMiddle",
		"Prefabs/track/narrowRight",
		"Prefabs/track/rightFast",
		"Prefabs/track/rightSlow",
		"Prefabs/track/straight"
	};
	
	struct TrackSegment
	{
		public GameObject	gameObject;
		public Vector3		localEndPoint;
	}

	List<TrackSegment> m_trackSegments = new List<TrackSegment>();
	
	void Start ()
	{
		GameObject track = (GameObject)NXHelpers.LoadResource("Meshes/track2");
		
		for(int i=0; i<track.transform.childCount; ++i)
		{
			Transform child = track.transform.GetChild(i);
			// End markers are not segments; they are only looked up by name.
			if(child.name.EndsWith("End"))
				continue;
			GameObject childGameObject = child.gameObject;
			
			Transform endTransform = track.transform.FindChild(child.name+"End");
			if(!endTransform)
				NXMsg.Show("Trackgen.cs::Start: track segment "+child.name+" doesn't have endpoint object (must be named 'trackSegName'+'End'");
			
			TrackSegment segment;
			segment.gameObject = childGameObject;
			// The marker's world position in the loaded model, later used as an offset from a
			// segment's start.
			segment.localEndPoint = endTransform.transform.position;
			m_trackSegments.Add(segment);
			segment.gameObject.SetActive(false);
		}
		
		Vector3 startPoint = Vector3.zero;
		
		for(int i=0; i<30; ++i)
		{
			// Rounding gives the first and last index half the chance of the others: with 13
			// segments, 0 and 12 each get 1/24.
			int randomIndex = (int)Mathf.Round(UnityEngine.Random.value*(m_trackSegments.Count-1));
			TrackSegment seg = m_trackSegments[randomIndex];
			GameObject newSegment = (GameObject)Instantiate(seg.gameObject);
			newSegment.transform.position = startPoint;
			newSegment.transform.parent = transform;
			newSegment.transform.localScale = transform.localScale*0.25f;
			
			newSegment.gameObject.SetActive(true);
			
			// The next clone starts here: the chosen segment's end offset multiplied by this
			// object's local scale.
			startPoint+= NXMath.Mul(m_trackSegments[randomIndex].localEndPoint,transform.localScale);
		}
	}
	
	void Update() {}
}
