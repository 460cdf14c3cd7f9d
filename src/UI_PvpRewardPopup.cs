/*
 * Runs a reward popup: Awake wires the confirm button to hide the popup and attaches a row
 * component to each numbered reward child, and TitleShow sets the title text.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PvpRewardPopup : MonoBehaviour
{

	List<UI_PvpRewardItem>			m_PvpRewardItemList;
	UIButton 						m_btConfirmation;
	UILabel 						m_lbTitle;
	/// <summary>
	/// Awake looks up UI_PvpRewardItem0 through UI_PvpRewardItem10, so the prefab needs that many
	/// children; a missing one makes FindChild return null and the .gameObject access throw.
	/// </summary>
	int 							m_nRewardItemCount = 11;

	void Awake()
	{
		m_PvpRewardItemList 		= new List<UI_PvpRewardItem>();
		m_btConfirmation 			= transform.FindChild("Bt_Confirmation").GetComponent<UIButton>();
		EventDelegate.Set(m_btConfirmation.onClick, delegate()
		{
			ConfirmationClick();
		});

		for(int i = 0; i < m_nRewardItemCount; ++i)
		{
			m_PvpRewardItemList.Add(transform.FindChild("UI_PvpRewardItem"+i).gameObject.AddComponent<UI_PvpRewardItem>());
		}

		m_lbTitle					= transform.FindChild("Lb_RewardTitle").GetComponent<UILabel>();
	}

	void Start ()
	{
		
	}		
	
	
	void Update ()
	{
		
	}

	public void TitleShow(string p_strTitle)
	{
		m_lbTitle.text = p_strTitle;
	}

	/// <summary>
	/// Hides the popup's own GameObject; the rows and title keep their contents for the next time
	/// it is shown.
	/// </summary>
	void ConfirmationClick()
	{
		Debug.Log("ConfirmationClick");
		this.gameObject.SetActive(false);
	}
}
