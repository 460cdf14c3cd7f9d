/*
 * Lobby screen that wires the menu buttons and four building buttons, shows the local player's
 * name and level, and pulses one building at a time. Update polls every frame for a pressed
 * building. The pressed building switches to PRESSED, which stops every coroutine on this scene,
 * including the pulse, and the others switch to UNPRESSED. When nothing is pressed, every building
 * returns to NONE and the pulse is restarted once, tracked by m_bCheckTweenScaleProcess.
 */
using UnityEngine;
using System.Collections ;
using System.Collections.Generic ;

public class UI_Lobby : BaseScene
{
	private List<UI_LobbyBuilding> m_lobbyBuilding = new List<UI_LobbyBuilding>();

	/// <summary>
	/// True while the pulse coroutine is believed to be running. Update clears it on a press and
	/// uses it to restart the pulse only once after release.
	/// </summary>
	private bool m_bCheckTweenScaleProcess = true;
	private readonly float  m_fTweenScaleSize = 1.05f;
	private Vector3 m_ButtonInitSize = Vector3.one;
	private readonly float m_fTweenDuration = 1.0f;

	void Awake()
	{
		// Each path must exist under this object, or GetComponent throws on the null result of
		// Find.
		UIButton button = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickSkill);
		
		button = transform.Find("UI_Buttons/Bt_Inventory").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickInventory);
		
		button = transform.Find("UI_Buttons/Bt_WorldMap").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickWorldMap);
		
		button = transform.Find("UI_Buttons/Bt_Quest").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickQuest);
		
		button = transform.Find("UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickAchievement);
		
		button = transform.Find("UI_Buttons/Bt_Friend").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, ClickFriend);

		// The order in which buildings are added here (Smithy, Pub, Store, Jewely) is the order
		// the pulse visits them.
		UI_LobbyBuilding lobbyBuilding = transform.Find("UI_Building/Bt_Smithy").gameObject.AddComponent<UI_LobbyBuilding>();
		lobbyBuilding.Init(ClickSmithy);
		m_lobbyBuilding.Add(lobbyBuilding);

		lobbyBuilding = transform.Find("UI_Building/Bt_Pub").gameObject.AddComponent<UI_LobbyBuilding>();
		lobbyBuilding.Init(ClickPub);
		m_lobbyBuilding.Add(lobbyBuilding);
		
		lobbyBuilding = transform.Find("UI_Building/Bt_Store").gameObject.AddComponent<UI_LobbyBuilding>();
		lobbyBuilding.Init(ClickStore);
		m_lobbyBuilding.Add(lobbyBuilding);

		lobbyBuilding = transform.Find("UI_Building/Bt_Jewely").gameObject.AddComponent<UI_LobbyBuilding>();
		lobbyBuilding.Init(ClickJewely);
		m_lobbyBuilding.Add(lobbyBuilding);

		// The player labels are read from the local player slot, so PlayerManager must already
		// hold that entry.
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

		StartCoroutineButtonTweenScale();

		UILabel label = transform.Find("UI_CharacterInfo/Sp_Frame/Lb_Name").GetComponent<UILabel>();
		label.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].strName;

		UILabel levelLabel = transform.Find("UI_CharacterInfo/Sp_Frame/Lb_Level").GetComponent<UILabel>();
		levelLabel.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].level.ToString();
	}

	void Update()
	{
		UI_LobbyBuilding isPressed = IsCheckPressedButton(m_lobbyBuilding);

		if (isPressed != null)
		{
			// Pressing a building stops the pulse through SetState, and the flag records that it
			// needs restarting.
			m_bCheckTweenScaleProcess = false;

			for(int i = 0; i < m_lobbyBuilding.Count; ++i)
			{
				if (m_lobbyBuilding[i] == isPressed)
				{
					m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.PRESSED);
				}
				else if (m_lobbyBuilding[i] != isPressed)
				{
					m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.UNPRESSED);
				}
			}
		}
		else if(null == isPressed)
		{
			for(int i = 0; i < m_lobbyBuilding.Count; ++i)
			{
				m_lobbyBuilding[i].SetState(this, UI_LobbyBuilding.eSTATE.NONE);
			}

			if (m_bCheckTweenScaleProcess == false)
			{
				// A restarted pulse begins again at the first building after its full delay.
				StartCoroutineButtonTweenScale();
				m_bCheckTweenScaleProcess = true;
			}
		}

	}

	private void StartCoroutineButtonTweenScale()
	{
		StartCoroutine(ButtonTweenScale(null, 5.0f));
	}
	
	/// <summary>
	/// Each cycle waits fTime, scales the current building up to 1.05 times its size over 1 second,
	/// waits 1 second, scales it back, then moves to the next building. The index wraps around, so
	/// with four buildings index 3 goes to 4 and becomes 0. The loop never ends and runs until the
	/// coroutines are stopped.
	/// </summary>
	private System.Collections.IEnumerator ButtonTweenScale(UIButton bt, float fTime)
	{
		int nIndex = 0;
		while(true)
		{
			TweenScale btTweenScale = m_lobbyBuilding[nIndex].TWEENSCALE;
			yield return new WaitForSeconds(fTime);
			
			btTweenScale.from = m_ButtonInitSize;
			btTweenScale.to = m_ButtonInitSize * m_fTweenScaleSize;
			btTweenScale.duration = m_fTweenDuration;
			btTweenScale.style = UITweener.Style.Once;
			btTweenScale.ResetToBeginning();
			btTweenScale.PlayForward();
			
			yield return new WaitForSeconds(1.0f);
			
			btTweenScale.from = m_ButtonInitSize * m_fTweenScaleSize;
			btTweenScale.to = m_ButtonInitSize;
			btTweenScale.duration = m_fTweenDuration;
			btTweenScale.style = UITweener.Style.Once;
			btTweenScale.ResetToBeginning();
			btTweenScale.PlayForward();
			
			nIndex += 1;
			
			if (m_lobbyBuilding.Count <= nIndex)
			{
				nIndex -= m_lobbyBuilding.Count ;
			}
		}
	}

	/// <summary>
	/// Returns the first building, in list order, whose button is currently in the pressed state,
	/// or null if none is.
	/// </summary>
	private UI_LobbyBuilding IsCheckPressedButton(List<UI_LobbyBuilding> lobbyBuilding)
	{
		for(int i = 0; i < lobbyBuilding.Count; ++i)
		{
			if (lobbyBuilding[i].BUTTON.state == UIButtonColor.State.Pressed)
			{
				return lobbyBuilding[i];
			}
		}
	
		return null;
	}

	private void ClickSkill()
	{
	}

	private void ClickInventory()
	{
	}

	private void ClickWorldMap()
	{
	}

	private void ClickQuest()
	{
		Debug.Log("ClickQuest");
		// Quest opens the soul stone management scene.
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.SoulStoneManagement);
	}

	private void ClickAchievement()
	{
		Debug.Log("ClickAchievement");
		// Achievement, Friend, Store and Jewely show the same one-button popup, using the
		// localized "ok" text for the button.
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
	}

	private void ClickFriend()
	{
		Debug.Log("ClickFriend");
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
	}

	private void ClickSmithy()
	{
		Debug.Log("ClickSmithy");
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Smithy);
	}

	private void ClickPub()
	{
		Debug.Log("ClickPub");
	}

	private void ClickStore()
	{
		Debug.Log("ClickStore");
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
	}

	private void ClickJewely()
	{
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null);
	}
}
