/*
 * Three purchase outcomes; PURCHASED is 0, so it is the default value.
 */
using UnityEngine;


public enum GooglePurchaseState : int
{	
	PURCHASED	= 0,
	CANCELED	= 1,
	REFUNDED	= 2
};
