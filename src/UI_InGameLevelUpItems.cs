/*
 * Shows the local player's item attack, defense and HP totals in three value labels found under
 * Lb_Attack, Lb_Defense and Lb_hp, and fills them right away.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;
using LitJson;




public class UI_InGameLevelUpItems : BaseUIComponent
{
    UIButton	m_BtWeapon;
	UIButton	m_BtWeaponSub;
	UIButton	m_BtHelmet;
	UIButton 	m_BtChest;
	UIButton	m_BtGlove;
	UIButton	m_BtPants;
	UIButton	m_BtShoes;


	UILabel		m_LbWeapon;
	UILabel		m_LbWeaponSub;
	UILabel		m_LbHelmet;
	UILabel 	m_LbChest;
	UILabel		m_LbGlove;
	UILabel		m_LbPants;
	UILabel		m_LbShoes;

	UILabel		m_LbLvWeapon;
	UILabel		m_LbLvWeaponSub;
	UILabel		m_LbLvHelmet;
	UILabel 	m_LbLvChest;
	UILabel		m_LbLvGlove;
	UILabel		m_LbLvPants;
	UILabel		m_LbLvShoes;

	UILabel		m_LbPriceWeapon;
	UILabel		m_LbPriceWeaponSub;
	UILabel		m_LbPriceHelmet;
	UILabel 	m_LbPriceChest;
	UILabel		m_LbPriceGlove;
	UILabel		m_LbPricePants;
	UILabel		m_LbPriceShoes;

    UILabel     m_lbAtk;
    UILabel     m_lbDef;
    UILabel     m_lbHp;


    void Awake()
    {
        m_lbAtk = transform.FindChild("Lb_Attack/Lb_Value").GetComponent<UILabel>();
        m_lbDef = transform.FindChild("Lb_Defense/Lb_Value").GetComponent<UILabel>();
        m_lbHp = transform.FindChild("Lb_hp/Lb_Value").GetComponent<UILabel>();
        // Filled in Awake, so PlayerManager must already hold the local player's item status when
        // this component wakes.
        DisPlayItemStat();
    }

    //아이템 능력치를 표시한다.
    //공격력, 방어력, 체력
    public void DisPlayItemStat()
    {
        // This is public so callers can refresh the labels after item stats change; each value is
        // written with a plain ToString and no formatting.
        m_lbAtk.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus.attack.ToString();
        m_lbDef.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus.fTOTAL_ITEM_DEFENSE.ToString();
        m_lbHp.text = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_ItemStatus.hp.ToString();
    }
}
