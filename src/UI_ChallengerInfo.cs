/*
 * Enters PvP by paying gems and releases cached pet info.
 */
using UnityEngine;

public class UI_ChallengerInfo : MonoBehaviour 
{
	string m_UserName;
	UISprite [] m_SpPetIcon;

	BoxCollider m_btChallengeCol;
	
	MyPetPropInfo[] myPetInfo = new MyPetPropInfo[3];

	void ClickStart()
	{
	}

	void EnterPvpByGem( int payCash )
	{
		// If the cash is too low, only a popup is shown. Otherwise the cash-entry flag and
		// auto-save are set before the pick-up request is sent.
		if (UserManager.instance.cash < payCash)
		{
			PopupManager.instance.ShowPopupOneButton (CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null, false);
		}
		else 
		{
			InGameManager.instance.m_bEnterPvpByCash = true;
			InGameManager.instance.SetAutoSave (true);
			NetworkManager.instance.networkSender.SendPickUpPvpPlayer ();

		}
	}

	public void Destroy()
	{
		// Nulls each grade entry and then the slot itself; empty slots are skipped.
		for (int i = 0; i < myPetInfo.Length; i++)
		{
			if (myPetInfo[i] != null)
			{
				for (int j = 0; j < myPetInfo[i].petGrades.Length; j++)
				{
					myPetInfo[i].petGrades[j] = null;
				}
				myPetInfo[i] = null;
			}
		}
	}
}
