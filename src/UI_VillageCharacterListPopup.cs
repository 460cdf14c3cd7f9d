/*
 * Builds the village character list popup. Init counts the rows, creates one button per NPC and
 * then one per player, sizes the background to match, and makes a tap on the background layer
 * close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_VillageCharacterListPopup : BaseUIComponent
{
	private	int		m_nCntTotal = 0;
	
	public void	Init(List<GameObject> goListNPC, List<PlayerInfo> playerInfoListPC)
	{
		// The total must be set before SetButton, which reads it for the first row's position.
		m_nCntTotal = goListNPC.Count + playerInfoListPC.Count;
		SetButton(goListNPC, playerInfoListPC);
		SetPopupSize(m_nCntTotal);
		
		// 배경 버튼 동작 설정
		UIButton	btLayer	= transform.Find("Frame/Bt_Layer").GetComponent<UIButton>();
		EventDelegate.Set(btLayer.onClick, ClosePopup);
	}
	
	void	SetButton(List<GameObject> goListNPC, List<PlayerInfo> playerInfoListPC)
	{
		// Rows sit 100 apart, centred on 0: with 3 rows the first is at 100 and the others at 0
		// and -100, and SetPopupSize makes the background 300 tall. NPC rows come first, then
		// players.
		float	fY	= (m_nCntTotal - 1) * 50;
		
		GameObject	goButton;
		for(int i=0; i<goListNPC.Count; i++)
		{
			goButton = ObteVex.KSResource.Instantiate("UI/Prefabs/UI_VillageCharacterListButton", gameObject.transform);
			goButton.transform.localPosition = new Vector3(0, fY, 0);
			goButton.transform.localScale = Vector3.one;
			
			UI_VillageCharacterListButton	uiButton = goButton.AddComponent<UI_VillageCharacterListButton>();
			uiButton.SetNPCButton(goListNPC[i]);
			
			fY -= 100;
		}
		
		for(int i=0; i<playerInfoListPC.Count; i++)
		{
			goButton = ObteVex.KSResource.Instantiate("UI/Prefabs/UI_VillageCharacterListButton", gameObject.transform);
			goButton.transform.localPosition = new Vector3(0, fY, 0);
			goButton.transform.localScale = Vector3.one;
			
			UI_VillageCharacterListButton	uiButton = goButton.AddComponent<UI_VillageCharacterListButton>();
			uiButton.SetPCButton(playerInfoListPC[i]);
			
			fY -= 100;
		}
	}// SetButton(List<GameObject> goListNPC, List<PlayerInfo> playerInfoListPC)
	
	void	SetPopupSize(int nCntTotal)
	{
		UISprite	spBackGround	= transform.Find("Frame/Sp_BackGround").GetComponent<UISprite>();
		spBackGround.height = nCntTotal * 100;
	}
	
	void	ClosePopup()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
	}
}
