/*
 * Runs the character select screen: a five-row table lists the account's characters, spare rows
 * offer character creation, and the selected character's model is shown beside it. Selecting a row
 * restyles all rows and rebuilds the model through a coroutine, which also points InventoryManager
 * at that character's items. Start sends the player to character creation when there are no
 * characters. Starting the game or deleting a character sends the request through NetworkManager,
 * and deletion passes one or two confirmation popups first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ObteVex;

public class UI_CharacterLobby : BaseScene
{
    /// <summary>
    /// Set when a delete request is sent, and exposed through DeletedCharacter.
    /// </summary>
    private CharacterLobbyInfo m_deletedCharacter;
    private List<UI_CharacterLobbyContent> m_contents = new List<UI_CharacterLobbyContent>();
    private UI_CharacterLobbyContent m_selectedContent;
    /// <summary>
    /// Model currently shown; it is destroyed before the next one is built.
    /// </summary>
    private GameObject m_goCharacter;

    public UI_CharacterLobbyContent SelectedContent { get { return m_selectedContent; } }
    public CharacterLobbyInfo DeletedCharacter { get { return m_deletedCharacter; } }

    private void Awake()
    {
        UIButton btnStart = this.transform.Find("UI_FrontPanel/Bt_GameStart").GetComponent<UIButton>();
        EventDelegate.Set(btnStart.onClick, delegate()
        {
            this.ClickStartButton();
        });

        KSTableUtil table = this.transform.Find("UI_Slot").gameObject.AddComponent<KSTableUtil>();
        // Fixed at five rows. Rows whose real index is at or past the character count become
        // create slots.
        table.SetInit(this.InitContent, 5);

        UISprite up = transform.Find("UI_FrontPanel/Sp_UpArrow").GetComponent<UISprite>();
        UISprite down = transform.Find("UI_FrontPanel/Sp_DownArrow").GetComponent<UISprite>();
        table.SetArrow(up, down);
    }

    void Start()
    {
        // With no characters there is nothing to select, so the scene state switches to creation.
        if (UserManager.instance.m_CharacterInfos.Count == 0)
        {
					SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
        }
    }

    private void ClickSlot(UI_CharacterLobbyContent content)
    {
        // Only rows holding a character are reset; create slots keep their state.
        for (int i = 0; i < m_contents.Count; ++i)
        {
            if (m_contents[i].CharacterInfo != null)
                m_contents[i].SetState(UI_CharacterLobbyContent.eSTATE.NONSELECT);
        }
        content.SetState(UI_CharacterLobbyContent.eSTATE.SELECT);
        m_selectedContent = content;
        StartCoroutine(SetCharacter(content.CharacterInfo));
    }

    private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_CharacterLobbyContent content = go.AddComponent<UI_CharacterLobbyContent>();
        m_contents.Add(content);
        if (nRealIndex < UserManager.instance.m_CharacterInfos.Count)
        {
            CharacterLobbyInfo characterLobbyInfo = UserManager.instance.m_CharacterInfos[nRealIndex];
            content.Init(
                characterLobbyInfo,
                delegate
                {
                    this.ClickSlot(content);
                },
                delegate
                {
                    this.ShowWarningPopup(characterLobbyInfo);
                },
                null
            );

            // Row 0 is selected by default and its model is loaded, so Start Game works without a
            // click whenever any character exists.
            if (nRealIndex == 0)
            {
                content.SetState(UI_CharacterLobbyContent.eSTATE.SELECT);
                m_selectedContent = content;
                StartCoroutine(SetCharacter(characterLobbyInfo));
            }
            else
            {
                content.SetState(UI_CharacterLobbyContent.eSTATE.NONSELECT);
            }
        }
        else
        {
            // Empty rows bind only the create callback; the click and delete callbacks stay null.
            content.Init(null, null, null, delegate
            {
                this.CreateCharacter();
            });
            content.SetState(UI_CharacterLobbyContent.eSTATE.CREATE_CHARACTER);
        }
    }

    private void CreateCharacter()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
    }

    private void ClickStartButton()
    {
        // The selection prompt appears only when no row was selected, which happens when no
        // character exists.
        if (m_selectedContent != null)
        {
			NetworkManager.instance.networkSender.SendSelectCharacterReq (m_selectedContent.CharacterInfo.UniqueIndex);
        }
        else
        {
            PopupManager.instance.ShowPopupOneButton("캐릭터를 선택해주세요", CDataManager.m_LocalText["ok"], null, false);
        }
    }

    private IEnumerator SetCharacter(CharacterLobbyInfo selecedCharacter)
    {
        // Yields once before touching the model, so building waits at least one frame.
        yield return true;

        // The inventory manager is switched to the selected character's items and slot limit even
        // though the game has not started.
        InventoryManager.instance.inventoryItems = selecedCharacter.InventoryItems;
        InventoryManager.instance.nInventoryMaxCount = (int)selecedCharacter.playerInfo.m_nInventoryMaxSlotCount;

        if (m_goCharacter != null)
        {
            DestroyImmediate(m_goCharacter);
        }

        // The character factory receives an empty equipped-items map when none exists.
        if(selecedCharacter.playerInfo.equipedItems == null)
            selecedCharacter.playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
        m_goCharacter = CharacterFactory.CreateCharacter(selecedCharacter.playerInfo, SceneManager.eMAP_CREATE_TYPE.UI);
        Transform trPosition = transform.FindChild("UI_FrontPanel/UI_CharacterPosition/Position");

        // The model is scaled to 0.7, parented under the position marker, centred on it and turned
        // 180 degrees about Y.
        m_goCharacter.transform.localScale = Vector3.one * 0.7f;
        m_goCharacter.transform.parent = trPosition;
        m_goCharacter.transform.localPosition = Vector3.zero;
        m_goCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    }

    private void ClickDelete(CharacterLobbyInfo characterLobbyInfo)
    {
        long level = characterLobbyInfo.playerInfo.level;

        // Characters at level 10 or higher need a second confirmation popup. Lower levels are
        // deleted right after the first warning.
        if (10 <= level)
        {
            UI_DeleteCharacterPopup deleteCharacterPopup = (UI_DeleteCharacterPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DeleteCharacterPopup);
            deleteCharacterPopup.Init(delegate
            {
                this.SendDelete(characterLobbyInfo);
            });
        }
        else
        {
            SendDelete(characterLobbyInfo);
        }
    }

    private void SendDelete(CharacterLobbyInfo characterLobbyInfo)
    {
        m_deletedCharacter = characterLobbyInfo;
		NetworkManager.instance.networkSender.SendDeleteCharacter(characterLobbyInfo.UniqueIndex);
    }

    private void ShowWarningPopup(CharacterLobbyInfo characterLobbyInfo)
    {
        // The confirm callback is attached to the second button, labelled ok; the cancel button
        // has no callback.
        PopupManager.instance.ShowPopupTwoButton(
            "캐릭터의 모든 정보가 삭제됩니다.\n삭제된 캐릭터는 고객센터에서\n복구 신청이 가능합니다.",
            CDataManager.m_LocalText["cancel"],
            CDataManager.m_LocalText["ok"],
            null,
            delegate()
            {
                this.ClickDelete(characterLobbyInfo);
            },
            string.Empty
        );
    }
}
