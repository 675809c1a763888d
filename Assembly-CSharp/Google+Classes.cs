/*
 * Integer-backed enums for Google+ connection state, achievement state and type, leaderboard time
 * span and collection, plus a gender enum.
 */
using UnityEngine;

public enum GPConnectionState : int{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}


public enum GPAchievementState : int {
	/// <summary>
	/// Unlocked is 0, so default(GPAchievementState) reads as unlocked.
	/// </summary>
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}

public enum GPAchievementType : int {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

public enum GPBoardTimeSpan : int{
    TODAY = 0, WEEK = 1, ALL_TIME = 2
}

public enum GPCollectionType : int{ 
    FRIENDS = 0, GLOBAL = 1
}

/// <summary>
/// default(GoogleGender) is Female, not Unknown.
/// </summary>
public enum GoogleGender
{
	Female = 0,
	Male = 1,
	Unknown = 2
}
