/*
 * Four error codes, 0 to 3; default() yields NO_APPLIACTON_INSTALED.
 */
using UnityEngine;

public enum InstaErrorCode
{
	NO_APPLIACTON_INSTALED = 0,
	USER_CANSLED = 1,
	SYSTEM_VERSION_ERROR = 2,
	INTERNAL_EXCEPTION = 3
	
}
