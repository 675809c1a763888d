/*
 * Records which PrefabCache created a GameObject and whether it was flagged for destruction,
 * showing an error when a different cache prepares to destroy it.
 */
using UnityEngine;

public class PrefabCacheDebugChecker : MonoBehaviour
{
	bool m_wasPreparedToDestroy = false;
	PrefabCache m_parentPrefabCache;
	
	public void OnPrefabCacheInstantiate(PrefabCache cachedThatInstantiatedThisGameObject)
	{
		m_parentPrefabCache		= cachedThatInstantiatedThisGameObject;
		m_wasPreparedToDestroy	= false;
	}
	public void OnPrefabCacheRecycle()
	{
		m_wasPreparedToDestroy = false;
	}
	public void PrepareForDestruction(PrefabCache cachedThatWillDestroyThisGameObject)
	{
		// Compared by reference with the cache given to OnPrefabCacheInstantiate; before that call
		// the stored cache is null.
		if(cachedThatWillDestroyThisGameObject!=m_parentPrefabCache)
			NXMsg.Show("Error: PrefabCacheDebugChecker: game object: "+name+" was instantiated by a different cache than it was destroyed by");

		m_wasPreparedToDestroy = true;
	}
	void OnDestroy ()
	{
	}
}
