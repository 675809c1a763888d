using UnityEngine;
using System.Collections.Generic; 

/*	Usage:
	- Instantiate a cache with known, fixed memory usage
	- When objects are unloaded, all allocated prefabs are set to Active(false). When needed, they can be recycled. New memory is allocated if all availbable objeces are beeing used.
	- Any allocated prefabs can be released by calling DestroyCache().
 */
public class PrefabCache
{
	/// <summary>
	/// Shared by every cache. It is created once, by the first constructor call, and becomes the
	/// parent whenever no parent is passed in.
	/// </summary>
	private static GameObject m_cachesGlobalParent = null;
	private Transform m_parent;
	private int m_instantiationIndex;
	private string m_prefabName = string.Empty;
	private bool m_wasCacheDestroyed;
	private GameObject m_prefabToInstantiate;
	private List<GameObject> m_activeObjects = new List<GameObject>();
 	private List<GameObject> m_recycledObjects = new List<GameObject>();


	//	Load a prefab and create numInitialItemsToInstantiate instances
	public PrefabCache(string prefabToInstantiate, Transform parent = null, int numInitialItemsToInstantiate = 1)
	{
		if(m_cachesGlobalParent==null)
		{
			m_cachesGlobalParent = new GameObject();
			m_cachesGlobalParent.name = "CacheGlobalParent";
		}
		if(parent==null)
			m_parent = m_cachesGlobalParent.transform;
		else
			m_parent = parent;
		// This loaded instance is only a template for init, which clones it. It is switched off
		// first so it does not show before the deferred Destroy below takes effect.
		GameObject prefabTemp = NXHelpers.InstantiatePrefab(prefabToInstantiate);
		prefabTemp.transform.parent = m_parent;
		prefabTemp.SetActive(false);
		init(prefabTemp,numInitialItemsToInstantiate);
		// init has already made its own copy, so this temporary one is no longer needed.
		Object.Destroy(prefabTemp);
	}

	public PrefabCache(GameObject objectToInstantiate, Transform parent = null, int numInitialItemsToInstantiate = 1)
	{
		if(m_cachesGlobalParent==null)
		{
			m_cachesGlobalParent = new GameObject();
			m_cachesGlobalParent.name = "CacheGlobalParent";
		}
		if(parent==null)
			m_parent = m_cachesGlobalParent.transform;
		else
			m_parent = parent;
		init(objectToInstantiate,numInitialItemsToInstantiate);
	}

	//	After this function is called the PrefabCache MUST NOT BE REFERENCED AGAIN, as the PrefabCache is completely
	//	destroyed
	public void DestroyCache()
	{
		//	Destroy our active and recycled objects
		for (int i = 0; i < m_activeObjects.Count; ++i)
		{
			GameObject go = m_activeObjects[i];
			if (go != null)
			{
				GameObject.Destroy(go);
			}
		}
		for (int i = 0; i < m_recycledObjects.Count; ++i)
		{
			GameObject.Destroy(m_recycledObjects[i]);
		}

		if (m_prefabToInstantiate != null)
		{
			GameObject.Destroy(m_prefabToInstantiate);
		}

		m_wasCacheDestroyed = true;
		m_activeObjects.Clear();
		m_recycledObjects.Clear();
	}

	/// <summary>
	/// Reuses the most recently recycled object if there is one. Otherwise it clones the template.
	/// </summary>
	public GameObject InstantiateObject()
	{
		GameObject objectToReturn = null;

		if (m_recycledObjects.Count == 0)
		{
			// No recycled objects, add a new one and return it
			objectToReturn = (GameObject)Object.Instantiate(m_prefabToInstantiate);
			objectToReturn.transform.parent = m_parent;
			// The template is inactive, so every clone starts inactive and must be switched on
			// here.
			objectToReturn.SetActive(true);
			m_activeObjects.Add(objectToReturn);
		}
		else
		{
			// Takes from the end so the removal does not shift the other elements.
			objectToReturn = m_recycledObjects[m_recycledObjects.Count - 1];
			m_recycledObjects.RemoveAt(m_recycledObjects.Count-1);
			objectToReturn.SetActive(true);
			m_activeObjects.Add(objectToReturn);
		}
		return objectToReturn;
	}

	/// <summary>
	/// Does not destroy go. It deactivates go and moves it from the active objects to the queue
	/// for reuse by InstantiateObject.
	/// </summary>
	public void DestroyObject(GameObject go)
	{
		m_activeObjects.Remove(go);
		m_recycledObjects.Add(go);
		go.SetActive(false);
	}
	public bool GetWasCacheDestroyed()
	{
		return m_wasCacheDestroyed;
	}
	public GameObject GetPrefabToInstantiate()
	{
		return m_prefabToInstantiate;
	}
	/// <summary>
	/// Keeps an inactive clone under m_parent as the template, then pre-creates the requested
	/// number of instances. With zero or a negative count, nothing is pre-created.
	/// </summary>
	private void init(GameObject objectToInstantiate, int numInitialItemsToInstantiate)
	{
		m_prefabName = objectToInstantiate.name;
		m_prefabToInstantiate = (GameObject)Object.Instantiate(objectToInstantiate);
		
		m_prefabToInstantiate.transform.parent = m_parent;
		m_prefabToInstantiate.SetActive(false);

		// All instances are created before any is recycled. Recycling each one at once would let
		// the next call reuse it, so only one object would ever be made.
		List<GameObject> initialObjects = new List<GameObject>();
		//	Create and recycle numInitialItemsToInstantiate
		for (int i=0; i<numInitialItemsToInstantiate; ++i)
			initialObjects.Add(InstantiateObject());
		for (int i=0; i<numInitialItemsToInstantiate; ++i)
			DestroyObject(initialObjects[i]);
	}
}
