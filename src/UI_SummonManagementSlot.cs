/*
 * Drives one summon team slot widget. InitComponents finds the child sprites, labels and buttons
 * by path and wires the unequip button, and for slave slots the lock button. Init then fills the
 * slot from an NpcProp, or clears it when the prop is null, and records the slot group, index and
 * level that UnEquip and LockOpen later pass to NpcManager and the network sender. Visibility
 * changes go through SetActiveObj, which skips redundant SetActive calls. InitComponents must run
 * before Init, because the other methods read the fields it assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using blame_messages;

public class UI_SummonManagementSlot : BaseUIComponent
{
    /// <summary>
    /// Content index of the summon shown in this slot. Init sets it to -1 for an empty slot, and
    /// UnEquip sends this value.
    /// </summary>
    public int					m_nContentIndex;
    public UISprite				m_spSummonSlot;		// 소환수 슬롯 
    public UISprite				m_spSummonIcon;		// 소환수 아이콘
    public UISprite				m_spSummonDieBackOff;
    public UISprite				m_spSelectFocus;

    public List<UISprite> 		m_spGradeStar;

    public UILabel				m_lbExpLevel;
    public UILabel				m_lbEnchantLevel;
    public UILabel				m_lbSummonName_Popup;

    public UIButton				m_btSummonSlotButton;	// 소환수 슬롯 버전
    public UIButton				m_btUnEquipSlotButton;	// UnEquip 

    public UIButton				m_btLockButton;	// 오픈버튼

    public int 					m_SlotGroupIndex;	//보낼 슬롯 그룹번호
    public int 					m_SlotIndex;		//보낼 슬롯 번호
    int                         m_slotLevel;        //용병 슬롯 레벨
    

    public void InitComponents(bool h_SlaveSlot)
    {
        m_spGradeStar = new List<UISprite>();		// 소환수 별계급 

        // Expects five star children named Sp_Star (0) to Sp_Star (4). If one is absent, Find
        // returns null and the GetComponent call throws.
        for( int nIndex = 0; nIndex < 5; nIndex++ )
        {
            m_spGradeStar.Add( transform.Find("SummonInfo/TopIcoStar/Sp_Star (" + nIndex + ")").GetComponent<UISprite>() );
        }

        m_spSummonSlot = transform.Find("BackGround").GetComponent<UISprite>();
        m_spSummonIcon = transform.Find("Summon/Sp_SlotSummonIco").GetComponent<UISprite>();

        m_lbExpLevel = transform.Find("SummonInfo/Lb_Level").GetComponent<UILabel>();
        m_lbEnchantLevel = transform.Find("SummonInfo/Lb_EnchantLevel").GetComponent<UILabel>();

        m_spSelectFocus = transform.Find("Sp_FocusHighlight").GetComponent<UISprite>();
        m_spSummonDieBackOff = transform.Find("Sp_DieBackOff").GetComponent<UISprite>();
        
        m_btSummonSlotButton = m_spSummonSlot.gameObject.transform.GetComponent< UIButton >();
        // The unequip button is a child of the focus highlight, so it is only visible while the
        // slot shows focus.
        m_btUnEquipSlotButton = m_spSelectFocus.gameObject.transform.FindChild("Bt_UnEquip").GetComponent< UIButton >();
        EventDelegate.Set( m_btUnEquipSlotButton.onClick, delegate() { UnEquip(); } );

        // Only slave slots get a lock button. For other slots m_btLockButton stays null, and
        // CheckSlotLock and GetNotisSlaveLock test for that.
        if ( h_SlaveSlot)
        {
            m_btLockButton = transform.FindChild ("Bt_Lock").GetComponent<UIButton> ();
            EventDelegate.Set( m_btLockButton.onClick, delegate() { LockOpen (); } );
        }
        
        // Focus starts hidden; SetSelectFocus turns it on.
        m_spSelectFocus.gameObject.SetActive( false );
        gameObject.tag = "UI_SummonInfo";
        
    }

    //callBack(SummonManagerment소환수 장착에 관련된 함수에 사용)
    public void Init(NpcInfo.NpcProp tmpProp, int SlotLevel, int kSlotGroupIndex, int kSlotIndex, EventDelegate.Callback callBack = null )
    {
        // A non-null prop fills the icon, die overlay, stars and labels. In both branches the
        // callback is bound to the slot button, and EventDelegate.Set replaces any earlier
        // handler.
        if( tmpProp != null )
        {
            m_spSummonIcon.spriteName = tmpProp.Summon_IconPathName;

            if( m_spSummonIcon.gameObject.activeSelf == false )
                m_spSummonIcon.gameObject.SetActive( true );

            m_nContentIndex = tmpProp.Summon_nContentIndex;

            SetDie(tmpProp.Summon_Check_Die);

            SetGradeStart(tmpProp);
            Update_SetEnchantLevel (tmpProp);
            Update_SetExpLevel( tmpProp );

            EventDelegate.Set( m_btSummonSlotButton.onClick , callBack );
        }
        else
        {
            m_lbExpLevel.text = string.Empty;
            m_lbEnchantLevel.text = string.Empty;
            m_spSummonIcon.gameObject.SetActive( false );
            // -1 marks an empty slot for UnEquip and for any caller reading m_nContentIndex.
            m_nContentIndex = -1;

            for( int nIndex = 0; nIndex < 5; nIndex++ )
            {
                m_spGradeStar[ nIndex ].gameObject.SetActive( false );
            }

            SetDie(false);
            EventDelegate.Set( m_btSummonSlotButton.onClick, callBack );
        }

        // CheckSlotLock reads only its arguments, so running it before the fields are stored gives
        // the same result.
        CheckSlotLock (SlotLevel, kSlotGroupIndex);
        m_SlotGroupIndex = kSlotGroupIndex;
        m_SlotIndex = kSlotIndex;
        m_slotLevel = SlotLevel;
    }

    private void CheckSlotLock( int kSlotLevel, int kSlotGroupIndex )
    {
        // Main-group slots leave the lock button exactly as it is.
        if ( kSlotGroupIndex == (int)PetSlotType.MAIN)
        {
            return;
        }

        if( m_btLockButton != null)
        {
            // A level of 0 or below shows the lock button, and a level of 1 or above hides it.
            if ( kSlotLevel < 1 )
                SetActiveObj ( m_btLockButton.gameObject, true );
            else
                SetActiveObj ( m_btLockButton.gameObject, false );
        }
    }

    /// <summary>
    /// Ignores a null object, and only calls SetActive when the state actually changes.
    /// </summary>
    private void SetActiveObj( GameObject go, bool Active )
    {
        if( go == null )
            return;

        if( go.activeSelf != Active )
            go.SetActive( Active );
    }

    public void SetGradeStart(  NpcInfo.NpcProp tmpProp )
    {
        // For an acquired summon, lights the first Grade stars and hides the rest. For example,
        // Grade 3 shows stars 0 to 2 and hides 3 and 4. A Grade above 5 shows all five stars, and
        // an unacquired summon shows none.
        for( int nIndex = 0; nIndex < 5; nIndex++ )
        {
            if( tmpProp.Summon_Check_Acquire )
            {
                if( nIndex < tmpProp.Grade )
                {
                    SetActiveObj( m_spGradeStar[ nIndex ].gameObject, true );
                }
                else
                {
                    SetActiveObj( m_spGradeStar[ nIndex ].gameObject,  false );
                }
            }
            else
            {
                SetActiveObj( m_spGradeStar[ nIndex ].gameObject, false );
            }
        }
    }

    public void Update_SetGradeStart(  NpcInfo.NpcProp tmpProp )
    {
        // Turns on only the star at Grade-1 and leaves the others unchanged. Grade must be 1 to 5,
        // or the index falls outside the list.
        m_spGradeStar[ tmpProp.Grade-1 ].gameObject.SetActive( true );
    }

    public void Update_SetEnchantLevel(  NpcInfo.NpcProp tmpProp )
    {
        if( tmpProp.Summon_Check_Acquire )
        {
           // Writes two leading spaces, the localized Plus text, a space, then the enchant level.
           m_lbEnchantLevel.text = string.Format("  {0} {1}", CDataManager.m_LocalText["Plus"], tmpProp.Summon_EnchantLevel );
        }
        else
        {
            m_lbEnchantLevel.text =  string.Empty;
        }
    }

    public void Update_SetExpLevel(  NpcInfo.NpcProp tmpProp )
    {
        if( tmpProp.Summon_Check_Acquire )
        {
            // Uses the same layout as the enchant label, with the localized level_short prefix.
            m_lbExpLevel.text = string.Format("  {0} {1}", CDataManager.m_LocalText["level_short"], tmpProp.SummonExpLevel );
        }
        else
        {
            m_lbExpLevel.text = string.Empty;
        }
    }

    void LockOpen()
    {
       // Passes m_SlotIndex, as stored by the last Init, to NpcManager.
       NpcManager.instance.CheckLockOpen(m_SlotIndex);
    }

    public void ConfirmSlotLevelUp ()
    {
        // Needs a slave slot, because on other slots m_btLockButton is null.
        SetActiveObj ( m_btLockButton.gameObject, false );
    }

    void UnEquip()
    {
         // Stores the slot's content, index and group on NpcManager and clears
         // m_TeamSummonSlotChange before the request is sent.
         NpcManager.instance.m_TeamSlotSummonIndex = m_nContentIndex;

         NpcManager.instance.m_TeamSlotIndex = m_SlotIndex;
         NpcManager.instance.m_TeamSlotGroupIndex = m_SlotGroupIndex;

         NpcManager.instance.m_TeamSummonSlotChange = false;

         // The group index is cast directly to PetSlotType, so it has to be one of that enum's
         // values.
         PetSlotType tPetSlotType = (PetSlotType)m_SlotGroupIndex;

         NetworkManager.instance.networkSender.SendUnEquipPetSlot( m_nContentIndex, tPetSlotType, m_SlotIndex );
    }

    public void SetGradeUpNoti( bool Active )
    {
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

    public bool GetSelectFoucs( )
    {
        if( m_spSelectFocus != null)
        {
            // Returns true only when the focus sprite exists and is itself active.
            if(m_spSelectFocus.gameObject.activeSelf)
            {
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    public bool GetNotisSlaveLock()
    {
        // Returns true when there is no lock button or the button is hidden. Returns false while
        // the lock button shows.
        if (m_btLockButton != null)
        {
            if(m_btLockButton.gameObject.activeSelf)
                return false;
            else
                return true;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// These properties wrap the fields that Init sets and UnEquip reads.
    /// </summary>
    public int TeamSlotGroupIndex {get{return m_SlotGroupIndex;} set{ m_SlotGroupIndex = value ;}}
    public int TeamSlotIndex {get{return m_SlotIndex;} set{ m_SlotIndex = value ;}}

    public void is_NewAcquire( bool NewAcquire )
    {
    }
}
