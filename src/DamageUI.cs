/*
 * Shows floating combat text above this character by taking a UI_DamageGroup from DamageUIManager
 * and handing it the character, the UICamera-tagged camera and a height offset. Start caches all
 * three, so the Show methods depend on it having run. Damage uses the critical, NPC or PC group.
 * Miss, evasion and resist states share the state group and differ only in label text and colour.
 */
using UnityEngine;

public class DamageUI : MonoBehaviour 
{
    public enum eDamage_UI_State
    { 
        eMiss = 0,
		eEvasion,
        eResistMe,
        eResistOther,
    }

	UnityEngine.Camera m_uiCamera;
    CharacterBase      m_character = null;
    float              m_fHeight = 0;

	/// <summary>
	/// The offset starts at half the collider height, capped at 4 or else raised by 1, plus 1 for
	/// characters other than NPC and HeroNPC. Extents of 1.2 give 3.2 for a player and 2.2 for an
	/// NPC; extents of 5 give 5 for a player.
	/// </summary>
	void Start()
    {
		m_uiCamera = UnityEngine.GameObject.FindGameObjectWithTag("UICamera").GetComponent<UnityEngine.Camera>();

		m_character = GetComponent<CharacterBase>();
		m_fHeight = m_character.GetComponent<CapsuleCollider>().bounds.extents.y;
		if( m_fHeight >= 4f ) {
			m_fHeight = 4f;
		} else {
			++m_fHeight;
		}

		if( m_character.m_CharacterType != eCharacter.eNPC &&
			m_character.m_CharacterType != eCharacter.eHERONPC ) {
			++m_fHeight;
		}
	}

	public void ShowDamageUI(double nDamage, bool bIsCritical)
    {
        // Destroyable-object NPCs show no numbers. The AI lookup runs only for NPCs because &&
        // short-circuits.
        if (m_character.m_CharacterType == eCharacter.eNPC
        && m_character.m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ)
        {
            return;
        }

        UI_DamageGroup kDamageUI = null;
		
		// The critical style takes precedence over the NPC or PC style.
		if(bIsCritical)
		{
			kDamageUI = DamageUIManager.instance.NewCriCDamgeUI();
		}
		else if(m_character.m_CharacterType == eCharacter.eNPC)
		{
			kDamageUI = DamageUIManager.instance.NewNPCDamgeUI();
		}
		else
		{
			kDamageUI = DamageUIManager.instance.NewPCDamgeUI();
		}

		kDamageUI.ShowDamage(nDamage, m_character, bIsCritical, m_character.m_CharacterType, m_uiCamera, m_fHeight);
    }

	public void ShowHealUI(double nRecover)
    {
		UI_DamageGroup kDamageUI = DamageUIManager.instance.NewHealDamgeUI();
        kDamageUI.ShowRecovery(nRecover, m_character, m_uiCamera, m_fHeight);
    }

    public void ShowDropGoldUI(double nGold)
    {
        UI_DamageGroup kDamageUI = DamageUIManager.instance.NewDropGoldUI();
        kDamageUI.ShowRecovery(nGold, m_character, m_uiCamera, m_fHeight);
    }

	public void ShowEvasionUi(eDamage_UI_State p_State)
	{
		UI_DamageGroup kDamageUI = DamageUIManager.instance.NewStateDamgeUI();

		UILabel kLabel = kDamageUI.transform.Find("Label").GetComponent<UILabel>();

		// Only Miss and Evasion set the text; other states keep whatever the label already shows.
		switch(p_State)
		{
			case eDamage_UI_State.eMiss:
				{
					kLabel.text = "Miss";
                    kLabel.color = new Color(0.85f, 0.85f, 0.85f);
				}
				break;
			case eDamage_UI_State.eEvasion:
				{
					kLabel.text = "회피";
                    kLabel.color = new Color(0, 1, 0);
				}
				break;
		}

		kDamageUI.ShowEvasion(m_character, m_character.m_CharacterType, m_uiCamera, m_fHeight);
	}

    public void ShowStateUi(eDamage_UI_State p_State)
    {
        UI_DamageGroup kDamageUI = DamageUIManager.instance.NewStateDamgeUI();

        UILabel kLabel = kDamageUI.transform.Find("Label").GetComponent<UILabel>();

        // Sets only the colour, leaving the label's text unchanged.
        switch (p_State)
        {
            case eDamage_UI_State.eResistMe:
                {
                    kLabel.color = new Color(0.85f, 0.85f, 0.85f);
                }
                break;
            case eDamage_UI_State.eResistOther:
                {
                    kLabel.color = new Color(0, 1, 0);
                }
                break;
        }

        kDamageUI.ShowEvasion(m_character, m_character.m_CharacterType, m_uiCamera, m_fHeight);
    }

    /// <summary>
    /// Maps each state to a sprite name and returns an empty string for any other value.
    /// </summary>
    static string GetSpriteName( eDamage_UI_State p_State )
    { 
        switch(p_State)
        {
            case eDamage_UI_State.eMiss:
                {
                    return "dmg_miss";
                }
            case eDamage_UI_State.eEvasion:
                {
                    return "dmg_dodge";
                }
            case eDamage_UI_State.eResistMe:
                {
                    return "dmg_resist_me";
                }
            case eDamage_UI_State.eResistOther:
                {
                    return "dmg_resist_mob";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }
}
