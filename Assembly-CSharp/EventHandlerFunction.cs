/*
 * Declares two callback signatures: one with no arguments, one taking a CEvent.
 */
using UnityEngine;
 

	
public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);
