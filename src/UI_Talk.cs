/*
 * Plays a scripted conversation. Init keeps only the entries for the local player's job type,
 * finds the widgets, binds the touch and skip buttons, and shows the first entry. A touch first
 * completes the typewriter if it is still running; otherwise it advances to the next entry. After
 * the last entry, or on skip, the scenario new mark is cleared and the callback runs. DoText puts
 * the player's name in place of (NAME) and updates both portraits and the speaker label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

public class UI_Talk : BaseUIComponent
{
    private 	UISprite 			m_spLeftImage;
    private 	UISprite 			m_spRightImage;
    private 	UIButton 			m_btTouch;
    private 	UILabel 			m_lbText;

    private 	List<TalkEventData> m_talkEventDatas;

    private 	TypewriterEffect	m_typeWriter;
    private 	int 				m_nCurrentTextIndex;

    private 	UILabel				m_lbName;

    private 	string				m_strMyCharacterName = string.Empty;
    private		UISprite			m_spBackground;

    EventDelegate.Callback m_callback;

    #region camera
    void OnEnable()
    {
        MoveCamera();
    }

    void MoveCamera()
    {
        Transform tfUICamera = GameObject.FindGameObjectWithTag("UICamera").transform;
    }

    void OnDisable()
    {
        GameObject goUICamera = GameObject.FindGameObjectWithTag("UICamera");
        Transform tfUICamera = null;

        if( goUICamera != null )
        {
            tfUICamera = goUICamera.transform;
        }
    }
    #endregion

    public void Init( List<TalkEventData> talkEventDatas, EventDelegate.Callback callback)
    {
        
        m_callback = callback;
        // Filtered by the job type of player 0. If nothing matches, the list is empty and the
        // DoText call below throws on index 0.
        m_talkEventDatas = GetMyCharacterTalkEventDatas( talkEventDatas, PlayerManager.instance.GetPlayerInfo(0).jobType );

        m_strMyCharacterName = PlayerManager.instance.GetPlayerInfo(0).strName;

        m_spLeftImage = transform.Find("CharacterA").GetComponent<UISprite>();
        m_spRightImage = transform.Find("CharacterB").GetComponent<UISprite>();

        m_btTouch = transform.Find("Bt_Touch").GetComponent<UIButton>();
        EventDelegate.Set( m_btTouch.onClick, delegate() { ClickNext(); } );

        m_lbText = transform.Find("Lb_Text").GetComponent<UILabel>();
        m_typeWriter = m_lbText.GetComponent< TypewriterEffect >();

        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();

        m_spBackground = transform.Find("Sp_BackGround").GetComponent<UISprite>();
        m_spBackground.gameObject.SetActive( true );

        UIButton btSkip = transform.Find("Lb_Skip").GetComponent<UIButton>();
        EventDelegate.Set( btSkip.onClick, delegate()
        {
            SetTalkFinish();
        } );

        // Starts at entry 0; ClickNext pre-increments from here.
        m_nCurrentTextIndex = 0;
        DoText( m_talkEventDatas[ m_nCurrentTextIndex ] );
    }

    void ClickNext()
    {
        // A tap while the text is still typing only completes the text; the next tap advances.
        if( m_typeWriter.isActive )
        {
            m_typeWriter.Finish();
        }
        else if( m_typeWriter.isActive == false )
        {
            // Index Count-1 is the last entry, so a tap there ends the talk instead of advancing.
            if( m_nCurrentTextIndex < m_talkEventDatas.Count - 1 )
            {
                DoText( m_talkEventDatas[ ++m_nCurrentTextIndex ] );
            }
            else
            {
                SetTalkFinish();
            }
        }
    }

    void DoText( TalkEventData talkEventData )
    {
        // Restarts the typewriter so the new text types from its beginning.
        m_typeWriter.ResetToBeginning();//TypeWirter 회전초기화

        string strMyCharacterName = m_strMyCharacterName;
        // Every (NAME) in the text becomes the local player's name.
        string strText = talkEventData.TalkText.Replace( "(NAME)", strMyCharacterName );
        m_lbText.text = strText;

        SetImage( m_spLeftImage, talkEventData.LeftImage, talkEventData.ActiveTalk == TalkEventData.eIMAGE_POSITION.LEFT );
        SetImage( m_spRightImage, talkEventData.RightImage, talkEventData.ActiveTalk == TalkEventData.eIMAGE_POSITION.RIGTH );

        SetName( m_lbName, talkEventData.TalkName );
    }

    void SetName( UILabel lbName, string strName )
    {
        // Only a name that is exactly (NAME) is replaced.
        if( strName == "(NAME)" )
        {
            lbName.text = m_strMyCharacterName;
        }
        else
        {
            lbName.text = strName;
        }
    }

    void SetImage( UISprite spImage, string strImage, bool bActive )
    {
        // Takes the part after the first backtick. "0" hides the portrait; any other value is read
        // as atlas,sprite. For example, x`AtlasA,Face1 loads atlas AtlasA and sprite Face1. A
        // value without a backtick throws.
        string strName = strImage.Split('`')[1];

        TweenScale tweenscale = spImage.GetComponent< TweenScale >();
        if( strName != "0" )
        {
            spImage.gameObject.SetActive( true );

            string[] strSprite = strName.Split(',');
            UIAtlas atlas = ResourceManager.instance.GetAtlas( strSprite[0] );
            string strSpriteName = strSprite[1];
            spImage.atlas = atlas;
            spImage.spriteName = strSpriteName;
            // The speaking side gets a white tint and plays its scale tween forward. The other
            // side plays the tween in reverse and keeps its current color.
            if( bActive )
            {
                spImage.color = new Color(1f, 1f, 1f);
                tweenscale.PlayForward();
            }
            else
            {
                tweenscale.PlayReverse();
            }
        }
        else
        {
            spImage.gameObject.SetActive( false );
        }
    }
    
    private List<TalkEventData> GetMyCharacterTalkEventDatas( List<TalkEventData> talkEventDatas, eCharacter eMyCharacter )
    {
        List<TalkEventData> ll_MyTalkEventDatas = new List<TalkEventData>();

        for( int nIndex = 0; nIndex < talkEventDatas.Count; nIndex++ )
        {
            if( talkEventDatas[ nIndex ].CharacterType == eMyCharacter )
            {
                ll_MyTalkEventDatas.Add( talkEventDatas[ nIndex ] );
            }
        }

        return ll_MyTalkEventDatas;
    }

    private void SetTalkFinish()
    {
        // Both skip and the end of the list come here. m_callback is invoked without a null check.
        QuestManager.instance.SetScenarioNewMark( false );

        m_callback();
    }
}
