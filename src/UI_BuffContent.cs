/*
 * Shows one buff or debuff icon with a cooldown fill and an optional tooltip. Awake caches the
 * sprites and hides the slot, and SetData then shows or hides it from the BuffData it is given,
 * redrawing the icon and tooltip only when a different buff arrives; UI_Buff sets the cooldown
 * fill each frame. Pressing the slot shows the tooltip, if present, for as long as it is held.
 */
using UnityEngine;

public class UI_BuffContent : MonoBehaviour 
{
    UISprite m_sprite;
    public UISprite m_CoolTimeSprite;
    BuffData m_buffData;
    GameObject m_goToolTip;

    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        // Hidden at start; SetData activates it once a displayable buff is given.
        gameObject.SetActive(false);

        m_CoolTimeSprite = transform.Find("Sp_CoolTime").gameObject.GetComponent<UISprite>();

        Transform tooltTrans = transform.Find("Sp_ToolTip");
        if (tooltTrans != null)
        {
            m_goToolTip = tooltTrans.gameObject;
            m_goToolTip.SetActive(false);
        }
    }

    public void SetData(BuffData buffData)
    {
        // Hidden when there is no data or the lifetime has run out, except that buffs of type
        // eBUFF stay shown even at zero lifetime.
        if (buffData == null || (buffData.m_fLifeTime <= 0 && buffData.m_iType != eBuffType.eBUFF))
        {
            gameObject.SetActive(false);
            m_buffData = null;
        }   
        else
        {
            if (gameObject.activeSelf != true)
                gameObject.SetActive(true);

            // Compared by reference so atlas, sprite and tooltip are set only when the buff
            // changes, not every frame.
            if (m_buffData != buffData)
            {
                m_buffData = buffData;
                m_sprite.atlas = ResourceManager.instance.GetAtlas(buffData.m_strAtlas);
                m_sprite.spriteName = buffData.m_strSprite;
                m_CoolTimeSprite.spriteName = buffData.m_strSprite;
                // The fill restarts at full for a new buff; UI_Buff lowers it afterwards.
                m_CoolTimeSprite.fillAmount = 1;
                if (m_goToolTip != null)
                {
                    UILabel InfoLB = m_goToolTip.transform.Find("Lb_Info").GetComponent<UILabel>();
                    InfoLB.text = buffData.m_strSkillAffect;
                }
            }
        }   
    }

    void OnPress(bool bFlag)
    {
        // Slots without an Sp_ToolTip child ignore presses.
        if (m_goToolTip != null)
        {
            m_goToolTip.SetActive(bFlag);
        }
    }

}
