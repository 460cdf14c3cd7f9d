/*
 * Shared helpers for friend list rows: a class icon sprite name and a coarse time-since label.
 */
using UnityEngine;
using blame_messages;

public class UI_FriendContentBase : MonoBehaviour {
	protected string GetIconName(CharacterClass eClass) {
		if( eClass == CharacterClass.Warrior ) {
			return "ico_worrior_L";
		} else if( eClass == CharacterClass.Mage ) {
			return "ico_magician_L";
		}
		return string.Empty;
	}

	protected string GetDateFromNow(long lTime) {
		// Subtracts one minute before measuring, then shows only the largest nonzero unit: 1 day 3
		// hours gives days only, 40 seconds gives 1 minute.
		System.DateTime dateClosed = UtilManager.instance.GetDateTime(lTime).AddMinutes(-1);
		System.TimeSpan elapsed = System.DateTime.Now - dateClosed;

		if(elapsed.Days != 0) {
			return string.Format("{0} 일", elapsed.Days);
		}
		else if(elapsed.Hours != 0) {
			return string.Format("{0} 시간", elapsed.Hours);
		}

		return string.Format("{0} 분", elapsed.Minutes);
	}
}
