using UnityEngine;

/// <summary>
/// Result codes are explicit integers starting at 0.
/// </summary>
public enum AndroidDialogResult {
    YES = 0, // pressed 'YES'
    NO = 1, // pressed 'NO'
    RATED = 2, // pressed “Rate Us”
    REMIND = 3, // pressed “Remind Me Later”
    DECLINED = 4, // pressed “No, Thanks”
    CLOSED = 5, // closed dialog by click outside of its frame
};
