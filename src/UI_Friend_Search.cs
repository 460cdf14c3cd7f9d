/*
 * Searches for a character by name and shows one result row. A click checks the input and sends a
 * find request, and ReceiveSearchFriend replaces the previous result row with a new one. After
 * every received result, a 10-second countdown runs on the search button's label. It is started on
 * the current scene object, cast to UI_Friend, rather than on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;

public class UI_Friend_Search : MonoBehaviour
{
    GameObject              	m_goContentOriginal_search;
    UITable                 	m_table_search;

    UIButton	                m_btSearch;

    public UI_Friend_Application_Search_Content SearchResultContent{  get; private set;}
  
    UILabel                     m_lbSearchBlock;

    GameObject                  m_goNotExistAccept;
    
    void Awake()
    {
        UIInput                 input = transform.Find("UI_Right/Sp_Search/InputField").GetComponent<UIInput>();
        m_btSearch                    = transform.Find("UI_Right/Sp_Search/Bt_Search").GetComponent<UIButton>();
        // The closure captures the UIInput and reads its value at click time, not during Awake.
        EventDelegate.Set(m_btSearch.onClick,  delegate{ ClickSearchFriend(input.value);});

        m_lbSearchBlock = transform.Find("UI_Right/Sp_Search/Bt_Search/Lb_BlockTime").GetComponent<UILabel>();
        m_lbSearchBlock.gameObject.SetActive(false);

        m_goContentOriginal_search  = transform.Find("UI_Right/UI_Table/Sp_Content").gameObject;
        m_goContentOriginal_search.SetActive(false);
        m_table_search              = transform.Find("UI_Right/UI_Table/ScrollView/Table").GetComponent<UITable>();

        m_goNotExistAccept          = transform.Find("UI_Right/Lb_NotExist").gameObject;

    }

    void Start()
    {
    }

    public void ReceiveSearchFriend(FriendMailInfo friendMailInfo)
    {
        // The previous result row is destroyed immediately, so at most one result row exists.
        if(SearchResultContent != null)
        {
            GameObject.DestroyImmediate((SearchResultContent).gameObject);
        }


        if(friendMailInfo == null)
        {
            m_goNotExistAccept.SetActive(true);
        }
        else
        {
            m_goNotExistAccept.SetActive(false);
        }

        // A row is created and initialised even when friendMailInfo is null. The "not exist" label
        // is shown alongside it in that case.
        SearchResultContent             = Instantiate(m_goContentOriginal_search).AddComponent< UI_Friend_Application_Search_Content >();            
        SearchResultContent.transform.parent   = m_table_search.transform;
        SearchResultContent.gameObject.SetActive(true);
        SearchResultContent.transform.localScale = Vector3.one;
        SearchResultContent.Init(friendMailInfo);
        m_table_search.Reposition();

        ((UI_Friend)SceneManager.instance.GetCurrentScene()).StartCoroutine(SetBlock(m_lbSearchBlock));
    }

    private void ClickSearchFriend(string strFriendName)
    {
        // Only the exact empty string is rejected here. Whitespace is passed on to the name check
        // and the request.
        if(strFriendName == string.Empty)
        {
            PopupManager.instance.ShowPopupOneButton("검색하실 캐릭터의 아이디를 입력해 주십시오.", CDataManager.m_LocalText["ok"]);
            return;
        }  

        if(IsMyCharacter(strFriendName))
        {
            PopupManager.instance.ShowPopupOneButton("내 계정의 캐릭터는 검색할 수 없습니다.", CDataManager.m_LocalText["ok"]);
            return;
        }

        NetworkManager.instance.networkSender.SendFindFriendReq(strFriendName);
    }

    /// <summary>
    /// An exact, case-sensitive name match against any of the account's own characters.
    /// </summary>
    private bool IsMyCharacter(string strName)
    {
        for(int i = 0; i < UserManager.instance.m_CharacterInfos.Count; ++i)
        {
            if(UserManager.instance.m_CharacterInfos[i].name == strName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows 10, 9, ..., 1 one second apart, then hides the label after about 10 seconds.
    /// </summary>
    private IEnumerator SetBlock(UILabel lbTime)
    {
        lbTime.gameObject.SetActive(true);
        
        for(int i = 10; i > 0; --i)
        {
            lbTime.text = i.ToString();
            yield return new WaitForSeconds(1);
        }

        lbTime.gameObject.SetActive(false);
    }
}
