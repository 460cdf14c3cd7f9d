/*
 * Represents one slot of the character select table, which can show a selected character, an
 * unselected character, an add-slot panel or a create-character panel. Init must run before
 * SetState, because it finds the four child panels that SetState toggles. Init also wires the
 * delete, select and create buttons to the caller's callbacks and, when a character is given,
 * fills its labels.
 */
using UnityEngine;

public class UI_CharacterLobbyContent : MonoBehaviour
{
    /// <summary>
    /// Each state maps to exactly one child panel shown by SetState.
    /// </summary>
    public enum eSTATE
    {
        SELECT,
        NONSELECT,
        ADD_SLOT,
        CREATE_CHARACTER,
    }
    private GameObject m_goNonSelectedCharacter;
    private GameObject m_goSelectedCharacter;
    private GameObject m_goAddSlot;
    private GameObject m_goCreateCharacter;
    private eSTATE m_eState;
    /// <summary>
    /// Null for create slots, which lets the lobby skip them when resetting selection.
    /// </summary>
    private CharacterLobbyInfo m_characterLobbyInfo;

    public CharacterLobbyInfo CharacterInfo { get { return m_characterLobbyInfo; } }
    public eSTATE State { get { return m_eState; } }

    /// <summary>
    /// Each callback goes to a button in a different panel: delete on the selected panel, select on
    /// the unselected panel's background, and create on the create panel's background.
    /// </summary>
    public void Init(CharacterLobbyInfo characterLobbyInfo, EventDelegate.Callback callbackClick, EventDelegate.Callback callbackDelegate, EventDelegate.Callback callbackCreateCharacter)
    {
        m_characterLobbyInfo = characterLobbyInfo;
        m_goNonSelectedCharacter = transform.FindChild("UI_NonSelectedCharacter").gameObject;
        m_goSelectedCharacter = transform.FindChild("UI_SelectedCharacter").gameObject;
        m_goAddSlot = transform.FindChild("UI_AddSlot").gameObject;
        m_goCreateCharacter = transform.FindChild("UI_CreateCharacter").gameObject;

        UIButton btnSelectedDelete = m_goSelectedCharacter.transform.FindChild("Bt_Delete").GetComponent<UIButton>();
        EventDelegate.Set(btnSelectedDelete.onClick, callbackDelegate);

        UIButton btnNonSelectedSelect = m_goNonSelectedCharacter.transform.FindChild("Bt_Background").GetComponent<UIButton>();
        EventDelegate.Set(btnNonSelectedSelect.onClick, callbackClick);

        UIButton btnCreateCharacter = m_goCreateCharacter.transform.FindChild("Bt_Background").GetComponent<UIButton>();
        EventDelegate.Set(btnCreateCharacter.onClick, callbackCreateCharacter);

        // Labels are filled only for real characters; create slots leave those labels as they are.
        if (characterLobbyInfo != null)
            SetCharacterInfo(characterLobbyInfo);
    }

    public void SetState(eSTATE eState)
    {
        m_eState = eState;
        // All four panels are hidden first, so exactly one is visible afterwards for any listed
        // state.
        m_goNonSelectedCharacter.SetActive(false);
        m_goSelectedCharacter.SetActive(false);
        m_goAddSlot.SetActive(false);
        m_goCreateCharacter.SetActive(false);

        switch (eState)
        {
            case eSTATE.SELECT:
                m_goSelectedCharacter.SetActive(true);
                break;
            case eSTATE.NONSELECT:
                m_goNonSelectedCharacter.SetActive(true);
                break;
            case eSTATE.ADD_SLOT:
                m_goAddSlot.SetActive(true);
                break;
            case eSTATE.CREATE_CHARACTER:
                m_goCreateCharacter.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The selected and unselected panels get the same level, name and icon, so switching state
    /// needs no refill. The icon sprite name is the job type's enum name.
    /// </summary>
    void SetCharacterInfo(CharacterLobbyInfo characterLobbyInfo)
    {
        UILabel labelSelectedLevel      = m_goSelectedCharacter.transform.FindChild("Lb_Level").GetComponent<UILabel>();
        UILabel labelSelectedName       = m_goSelectedCharacter.transform.FindChild("Lb_Name").GetComponent<UILabel>();
        UISprite spSelectedIcon         = m_goSelectedCharacter.transform.FindChild("Sp_Icon").GetComponent<UISprite>();
        labelSelectedLevel.text         = string.Format("Lv {0}", characterLobbyInfo.playerInfo.level);
        labelSelectedName.text          = characterLobbyInfo.playerInfo.strName;
        spSelectedIcon.spriteName       = characterLobbyInfo.playerInfo.jobType.ToString();

        UILabel labelNonSelectedLevel   = m_goNonSelectedCharacter.transform.FindChild("Lb_Level").GetComponent<UILabel>();
        UILabel labelNonSelectedName    = m_goNonSelectedCharacter.transform.FindChild("Lb_Name").GetComponent<UILabel>();
        UISprite spNonSelectedIcon      = m_goNonSelectedCharacter.transform.FindChild("Sp_Icon").GetComponent<UISprite>();
        labelNonSelectedLevel.text      = string.Format("Lv {0}", characterLobbyInfo.playerInfo.level);
        
        labelNonSelectedName.text       = characterLobbyInfo.playerInfo.strName;
        spNonSelectedIcon.spriteName    = characterLobbyInfo.playerInfo.jobType.ToString();
    }
}
