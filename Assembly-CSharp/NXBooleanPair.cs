using UnityEngine;

/// <summary>
/// Two flags set by NXUserInputBooleanSetter and read by the rotation scripts.
/// </summary>
public class NXBooleanPair : MonoBehaviour
{
	public bool a;
	public bool b;
}
