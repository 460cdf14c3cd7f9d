/*
 * Fills one summon entry of a collection grid from an NpcProp. InitComponents finds the child
 * widgets and hides the markers. Init tints the slot, copies stats and the name into public
 * fields, and shows the owned, unowned, dead, star and level states. Awake creates the star list
 * that InitComponents appends to, so Awake must run first. Update_SetExpLevel,
 * Update_SetGradeStart, SetGradeUpNoti and is_NewAcquire each refresh one part without redoing
 * Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UI_Summon_Contents : MonoBehaviour
{
    /// <summary>
    /// Set from the prop only for an acquired summon, and set to -1 for a null prop.
    /// </summary>
    public int					m_nContentIndex;
    public UISprite				m_spSummonSlot;		// 소환수 슬롯 
    public UISprite				m_spSummonIcon;		// 소환수 아이콘
    public UISprite				m_spSummonAcquire;	// 보유 여부
    public UISprite				m_spSummonAcquireFx;
    public UISprite				m_spSummonBackAcquireOff; //배경
    public UISprite				m_spSummonDieBackOff;
    public UISprite				m_spGradeUpNoti;
    public UISprite				m_spSelectFocus;

    public List<UISprite> 		m_spGradeStar;

    public UILabel				m_lbExpLevel;
    public UILabel				m_lbGoldLevel;
    public GameObject			m_goEquip_Mark;	// 장착한 소환수면 켜진다.
    public UILabel				m_lbSummonName_Popup;

    public UIButton				m_btSummonSlot;	// 소환수 슬롯 버전

    /// <summary>
    /// Attack, defense and HP are copied from the prop by Init, and again by Update_SetExpLevel.
    /// </summary>
    public float				m_Npc_Att_Max;
    public float				m_Npc_Def;			// 방어력
    public float				m_NpcMax_Hp;

    public float				m_GradeUp_Npc_Att_Max;
    public float				m_GradeUp_Npc_Def;			// 방어력
    public float				m_GradeUp_NpcMax_Hp;

    public string				m_Npc_SkillIconName;

    public int					m_NextGrade_PieceCount;
    /// <summary>
    /// Display name built by Init, with the name ID's line break turned into a space.
    /// </summary>
    public string				m_lbSummonName;
    void Awake()
    {
        // Created here so InitComponents can append the five stars. A second InitComponents call
        // would append five more.
        m_spGradeStar = new List<UISprite>();		// 소환수 별계급 
    }

    public void InitComponents()
    {
        m_spSummonSlot = transform.Find("Bt_Background").GetComponent<UISprite>();
        m_spSummonIcon = transform.Find("Bt_Background/Sp_SlotIcon").GetComponent<UISprite>();

        for( int nIndex = 0; nIndex < 5; nIndex++ )
        {
            m_spGradeStar.Add( transform.Find("TopIcoStar/Sp_Star (" + nIndex + ")").GetComponent<UISprite>() );
        }

        m_lbExpLevel = transform.Find("Lb_ExpLevel").GetComponent<UILabel>();
        m_btSummonSlot = transform.Find("Bt_Background").GetComponent<UIButton>();
        m_spSummonAcquire = transform.Find("Sp_Acquire").GetComponent<UISprite>();
        m_spSummonAcquireFx = transform.Find("box_fx").GetComponent<UISprite>();
        m_spSummonBackAcquireOff = transform.Find("Sp_BackOffAcquire").GetComponent<UISprite>();
        m_goEquip_Mark = transform.Find("Sp_Equip").gameObject;
        m_spGradeUpNoti = transform.Find ("Sp_UpGradeNoti").GetComponent< UISprite >();

        m_spSelectFocus = transform.Find("Sp_SelectFocus").GetComponent<UISprite>();
        m_spSummonDieBackOff = transform.Find("Sp_DieBackOff").GetComponent<UISprite>();

        // The acquired, grade-up, equip and focus markers start hidden until Init or the setters
        // show them.
        m_spSummonAcquire.gameObject.SetActive( false );
        m_spGradeUpNoti.gameObject.SetActive ( false);
        m_goEquip_Mark.SetActive( false );
        m_spSelectFocus.gameObject.SetActive( false );
        
        gameObject.tag = "UI_SummonInfo";
    }

    public void Init(NpcInfo.NpcProp tmpProp, EventDelegate.Callback callBack = null)
    {
        // A null prop reaches the default case through -1. Content indexes 4, 9, 14 and so on up
        // to 39, the last of each run of five, tint both the sprite and the button default color
        // with 213/125/22. Every other index, and an empty slot, gets black.
        switch( tmpProp != null ? tmpProp.Summon_nContentIndex : -1 )
        {
            case 4:
            case 9:
            case 14:
            case 19:
            case 24:
            case 29:
            case 34:
            case 39:
                {
                    m_spSummonSlot.color = new Color( 213.0f/ 255.0f, 125.0f/ 255.0f, 22.0f/ 255.0f, 1.0f );
                    m_btSummonSlot.defaultColor = new Color( 213.0f/ 255.0f, 125.0f/ 255.0f, 22.0f/ 255.0f, 1.0f );
                }
                break;
            default:
                {
                    m_spSummonSlot.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
                    m_btSummonSlot.defaultColor = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
                }
                break;
        }
        if( tmpProp != null )
        {
            m_Npc_Att_Max = tmpProp.Npc_AttackValue;
            m_Npc_Def = tmpProp.Npc_DefenseValue;
            m_NpcMax_Hp = tmpProp.Npc_HPValue;
            m_Npc_SkillIconName = tmpProp.Summon_SkillIconName;

            // Tests for a literal backslash followed by n, not a real newline. For example, an ID
            // of Fire\nDrake written with a literal backslash-n becomes "Fire Drake". Only the
            // first two parts are kept.
            if(tmpProp.Npc_NameID.Contains("\\n"))
            {
                string l_Name = tmpProp.Npc_NameID.Replace("\\n", "\n");
                string[] stringSeparators = new string[] {"\n"};
                string[] nameArray = l_Name.Split (stringSeparators, StringSplitOptions.None);
                m_lbSummonName = nameArray[0] + " " + nameArray[1] ;   
            }
            else
            {
                m_lbSummonName = tmpProp.Npc_NameID; 
            }

            m_spSummonIcon.spriteName = tmpProp.Summon_IconPathName;

            if( m_spSummonIcon.gameObject.activeSelf == false )
                m_spSummonIcon.gameObject.SetActive( true );

            // Summon_Check_Acquire decides owned versus unowned, and the acquired marker then
            // follows Summon_Check_isAcquire. m_nContentIndex is assigned only in this branch, so
            // an unowned summon keeps the previous value.
            if( tmpProp.Summon_Check_Acquire )  //소환수를 보유 있으면
            {
                if( tmpProp.Summon_Check_isAcquire )
                {
                    m_spSummonAcquire.gameObject.SetActive( true );
                }
                else
                {
                    m_spSummonAcquire.gameObject.SetActive( false );
                }
                m_nContentIndex = tmpProp.Summon_nContentIndex;

                m_spSummonBackAcquireOff.gameObject.SetActive( false );

                SetDie(tmpProp.Summon_Check_Die);
            }
            else    //없으면
            {
                // Unowned summons get the back-off overlay and never the die overlay.
                m_spSummonAcquire.gameObject.SetActive( false );
                m_spSummonBackAcquireOff.gameObject.SetActive( true );

                SetDie(false);
            }

            SetGradeStart(tmpProp);
            Update_SetExpLevel( tmpProp );

            EventDelegate.Set( m_btSummonSlot.onClick , callBack );
        }
        else
        {
            m_lbExpLevel.text = string.Empty;
            m_spSummonIcon.gameObject.SetActive( false );
            m_nContentIndex = -1;

            for( int nIndex = 0; nIndex < 5; nIndex++ )
            {
                m_spGradeStar[ nIndex ].gameObject.SetActive( false );
            }

            EventDelegate.Set( m_btSummonSlot.onClick , callBack );
        }
    }

    public void Update_NextGradePiceCount(NpcInfo.NpcProp tmpProp)
    {
        // The piece count comes from NpcManager.NextGradePieceCount; this method only stores it.
        m_NextGrade_PieceCount = NpcManager.instance.NextGradePieceCount(tmpProp);
    }


    public void Update_SetGradeStart(  NpcInfo.NpcProp tmpProp )
    {
        // Lights only the star at Grade-1, so Grade must be 1 to 5.
        m_spGradeStar[ tmpProp.Grade-1 ].gameObject.SetActive( true );
    }

    public void SetActiveAcquire( GameObject go, bool kActive )
    {
        SetActiveObj ( go, kActive );
    }

    private void SetGradeStart(  NpcInfo.NpcProp tmpProp )
    {
        for( int nIndex = 0; nIndex < 5; nIndex++ )
        {
            if( tmpProp.Summon_Check_Acquire )
            {
                if( nIndex < tmpProp.Grade )
                {
                    SetActiveObj ( m_spGradeStar[ nIndex ].gameObject, true );
                }
                else
                {
                    SetActiveObj ( m_spGradeStar[ nIndex ].gameObject,  false );
                }
            }
            else
            {
                SetActiveObj ( m_spGradeStar[ nIndex ].gameObject, false );
            }
        }
    }

    private void SetActiveObj( GameObject go, bool Active )
    {
        if( go == null )
            return;

        if( go.activeSelf != Active )
            go.SetActive( Active );
    }

    public void Update_SetExpLevel(  NpcInfo.NpcProp tmpProp )
    {
        if( tmpProp.Summon_Check_Acquire )
        {
            // The localized prefix and the level are joined with no space between them.
            m_lbExpLevel.text = CDataManager.m_LocalText["level_short"] + tmpProp.SummonExpLevel.ToString();
        }
        else
        {
            m_lbExpLevel.text = string.Empty;
        }

        // Stats are refreshed even for an unowned summon, whose label is cleared.
        m_Npc_Att_Max = tmpProp.Npc_AttackValue;
        m_Npc_Def = tmpProp.Npc_DefenseValue;
        m_NpcMax_Hp = tmpProp.Npc_HPValue;
    }
    public void SetGradeUpNoti( bool Active )
    {
        SetActiveObj ( m_spGradeUpNoti.gameObject, Active );
    }
    public void SetDie(bool Die)
    {
        if( m_spSummonDieBackOff != null)
        {
            SetActiveObj (m_spSummonDieBackOff.gameObject, Die);
        }
    }

    public void SetSelectFocus( bool Active )
    {
        if( m_spSelectFocus != null)
        {
            SetActiveObj (m_spSelectFocus.gameObject, Active);
        }
    }

    public void is_NewAcquire( bool NewAcquire )
    {
        // The marker and its effect sprite toggle together, but only the marker is checked for
        // null.
        if( m_spSummonAcquire != null )
        {
            m_spSummonAcquire.gameObject.SetActive( NewAcquire );
            m_spSummonAcquireFx.gameObject.SetActive( NewAcquire );
        }
    }
}
