/*
 * Adds an extension that returns a component's existing T, attaching a new T to its GameObject
 * when none is found.
 */
using UnityEngine;

[System.Serializable]
public static class MethodExtensionForMonoBehaviourTransform
{
	public static T GetOrAddComponent<T>( this Component child ) where T : Component
	{
		T result = child.GetComponent<T>();
		if ( result == null )
		{
			result = child.gameObject.AddComponent<T>();
		}
		return result;
	}
}
