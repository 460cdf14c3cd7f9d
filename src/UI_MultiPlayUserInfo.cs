/*
 * Shows up to three other players in a multiplayer session, each in a fixed slot with name, level,
 * HP gauge and job icon. Start builds the slots, then adds each named player other than the local
 * one that has a spawned object. Slot i shows entry i of m_userInfoList. Update polls each listed
 * player's HP every frame and rewrites text and icon only on change. DeleteUserInfo keeps a
 * departed player's entry but hides its HP slider, and later refreshes check that hidden slider to
 * leave the slot alone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UI_MultiPlayUserInfo : BaseUIComponent
{
	#region binded variable
	/// <summary>
	/// Cached widgets of one slot. Because this is a struct held in an array, its fields are
	/// changed through m_userInfoUI[i] directly, never through a copy.
	/// </summary>
	private struct UserInfoUI
	{
		public GameObject m_goUserInfoUI;
		public UILabel m_lbName;
		public UILabel m_lbLv;
		public UISlider m_slHP;
		public UILabel m_lbHP;
		public UISprite m_spJob;
		public UISprite[] m_spAntenna;
	}
	/// <summary>
	/// Three slots, matching the loop bound in InitUserInfoUI.
	/// </summary>
	private UserInfoUI[] m_userInfoUI = new UserInfoUI[3];
	#endregion

	#region can't binded variable
	/// <summary>
	/// Players in the order they were added; the list index is the slot index.
	/// </summary>
	private List<PlayerInfo> m_userInfoList = new List<PlayerInfo>();
	/// <summary>
	/// Shared builder, emptied after each use so level and HP text do not run together.
	/// </summary>
	private StringBuilder m_strBuilder = new StringBuilder();
	#endregion

	#region function private Start is called immediately after the first Update
	private void Start()
	{
		InitUserInfoUI();
		for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
		{
			// Skips players with no name and the local player. The local player is matched by name
			// against the MYPLAYER_INDEX entry of playerInfoList.
			if (PlayerManager.instance.m_PlayerInfo[i].strName != null &&
				!PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].strName.Equals(PlayerManager.instance.m_PlayerInfo[i].strName))
			{
                // The index is looked up again by name, and the entry at that index is the one
                // added. A result of -1 means not found, and an entry with no playerObj is
                // skipped.
                int playerIndex = PlayerManager.instance.GetPlayerIndexByName(PlayerManager.instance.m_PlayerInfo[i].strName);

				if (playerIndex != -1)
				{
					if (PlayerManager.instance.m_PlayerInfo[playerIndex].playerObj == null)
					{
						continue;
					}
					AddUserInfo(PlayerManager.instance.m_PlayerInfo[playerIndex]);
				}
			}
		}
	}

	#endregion
	#region function public ResetUI

	private void InitUserInfoUI()
	{
		for (int i = 0; i < 3; i++)
		{
			// Each slot starts hidden with "-", a full gauge and "100%"; SetUserInfo reveals the
			// slots that receive a player.
			m_userInfoUI[i].m_goUserInfoUI = transform.Find("UserInfo/Sp_User" + i).gameObject;
			m_userInfoUI[i].m_goUserInfoUI.SetActive(false);

			m_userInfoUI[i].m_lbName = transform.Find("UserInfo/Sp_User" + i + "/Lb_Name").GetComponent<UILabel>();
			m_userInfoUI[i].m_lbName.text = "-";

			m_userInfoUI[i].m_slHP = transform.Find("UserInfo/Sp_User" + i + "/Sl_HP").GetComponent<UISlider>();
			m_userInfoUI[i].m_slHP.value = 1.0f;

			m_userInfoUI[i].m_lbLv = transform.Find("UserInfo/Sp_User" + i + "/Lb_Lv").GetComponent<UILabel>();
			m_userInfoUI[i].m_lbHP = transform.Find("UserInfo/Sp_User" + i + "/Lb_HP").GetComponent<UILabel>();
			m_userInfoUI[i].m_lbHP.text = "100%";

			m_userInfoUI[i].m_spJob = transform.Find("UserInfo/Sp_User" + i + "/Sp_CharJob").GetComponent<UISprite>();

			// Three antenna sprites per slot, Sp_Antenna0 to Sp_Antenna2. Nothing in this class
			// changes them after caching.
			m_userInfoUI[i].m_spAntenna = new UISprite[3];
			for (int j = 0; j < 3; j++)
			{
				m_userInfoUI[i].m_spAntenna[j] = transform.Find("UserInfo/Sp_User" + i + "/Sp_Antenna/Sp_Antenna" + j).GetComponent<UISprite>();
			}
		}
	}

	private void SetUserInfo()
	{
		for (int i = 0; i < m_userInfoUI.Length; i++)
		{
			// Slots past the end of the list are hidden. A slot whose slider was hidden by
			// DeleteUserInfo keeps its last name and level.
			if (i < m_userInfoList.Count)
			{
				if (m_userInfoList[i].strName != null && m_userInfoUI[i].m_slHP.gameObject.activeSelf)
				{
					if (!m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
					{
						m_userInfoUI[i].m_goUserInfoUI.SetActive(true);
					}
					m_userInfoUI[i].m_lbName.text = m_userInfoList[i].strName;
					// Level 7 shows as "Lv7".
					m_strBuilder.AppendFormat("Lv{0}", m_userInfoList[i].level);
					m_userInfoUI[i].m_lbLv.text = m_strBuilder.ToString();
					m_strBuilder.Remove(0, m_strBuilder.Length);
				}
			}
			else
			{
				if (m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
				{
					m_userInfoUI[i].m_goUserInfoUI.SetActive(false);
				}
			}
		}
	}

	private void AddUserInfo(PlayerInfo playerInfo)
	{
		m_userInfoList.Add(playerInfo);
		SetUserInfo();
	}

	/// <summary>
	/// Only the first entry with the name is handled, and it stays in the list so other slots keep
	/// their positions. Every slot whose name label matches gets "OFFLINE" and a hidden slider.
	/// </summary>
	public void DeleteUserInfo(string strDeletedUserName)
	{
		for (int i = 0; i < m_userInfoList.Count; i++)
		{
			if (strDeletedUserName.Equals(m_userInfoList[i].strName))
			{
				for (int j = 0; j < m_userInfoUI.Length; j++)
				{
					if (m_userInfoUI[j].m_lbName.text.Equals(m_userInfoList[i].strName))
					{
						m_userInfoUI[j].m_lbHP.text = "OFFLINE";
						m_userInfoUI[j].m_slHP.gameObject.SetActive(false);
					}
				}
				break;
			}
		}
	}

	private void SetUserHP()
	{
		for(int i = 0; i < m_userInfoList.Count; i++)
		{
			if(m_userInfoUI[i].m_slHP.gameObject.activeSelf)
			{
				float fUserCurHp = (float)m_userInfoList[i].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;
				float fUserMaxHp = (float)m_userInfoList[i].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
				float fUserHp = fUserCurHp / fUserMaxHp;
				// The ratio is cut, not rounded, to a whole percent: 333 of 1000 gives 0.333, then
				// 33, then 0.33.
				int hpPercent = (int)(fUserHp * 100);
				fUserHp = (float)hpPercent / 100;
				
				// Zero current HP forces the gauge to exactly 0.
				if(fUserCurHp == 0)
				{
					fUserHp = 0;
				}
				float fCurrentUserHp = m_userInfoUI[i].m_slHP.value;
				m_userInfoUI[i].m_slHP.value = fUserHp;
				// The label is rebuilt only when the gauge value changes, so steady HP makes no
				// new string each frame. Slots start at 1.0, so a player at full HP keeps "100%"
				// without a rewrite.
				if(fCurrentUserHp != fUserHp)
				{
					m_strBuilder.AppendFormat("{0}%", (int)(fUserHp * 100));
					m_userInfoUI[i].m_lbHP.text = m_strBuilder.ToString();
					m_strBuilder.Remove(0, m_strBuilder.Length);
					// The icon changes only when HP crosses zero, on death or revival, not on
					// every HP change.
					if(fUserHp == 0 && fCurrentUserHp != 0)
					{
						SetUserClass(i);
					}
					
					if(fUserHp != 0 && fCurrentUserHp == 0)
					{
						SetUserClass(i);
					}
				}
			}			
		}
	}

	/// <summary>
	/// Acts only if the slot at that index still shows its slider. A live player gets the job icon
	/// and orange level text, and a dead one gets the dead icon and grey text.
	/// </summary>
	private void SetUserClass(int p_iIndex)
	{
		for (int i = 0; i < m_userInfoList.Count; i++)
		{
			if (m_userInfoUI[i].m_slHP.gameObject.activeSelf && i == p_iIndex)
			{
				float fUserCurHp = (float)m_userInfoList[i].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;
				if(fUserCurHp != 0)
				{
					switch (m_userInfoList[i].jobType)
					{
						case eCharacter.eWarrior:
							m_userInfoUI[i].m_spJob.spriteName = "ico_raid_worrior";
							break;
						case eCharacter.eWizard:
							m_userInfoUI[i].m_spJob.spriteName = "ico_raid_magician";
							break;
						// Archers keep whatever sprite the widget already has.
						case eCharacter.eArcher:
							break;
					}
					m_userInfoUI[i].m_lbLv.color = new Color(1.0f, 0.702f, 0.313f);
				}
				else
				{
					m_userInfoUI[i].m_spJob.spriteName = "ico_raid_dead";
					m_userInfoUI[i].m_lbLv.color = new Color(0.54f, 0.54f, 0.54f);
				}
				break;
			}
		}
	}
	#endregion

	#region function private Update is called every frame, if the MonoBehaviour is enabled.
	/// <summary>
	/// HP is polled every frame rather than pushed by events.
	/// </summary>
	private void Update()
	{
		SetUserHP();
	}
	#endregion
}
