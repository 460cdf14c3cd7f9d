/*
 * Shows one item in a slot widget made of an icon button plus optional enhancement-level sprite,
 * stack-count label, grade label and equipped marker. Either Init overload stores the widget
 * references and then calls SetItem(null, null), so the slot starts empty. SetItem passes the item
 * to four private setters, one per widget. Each setter hides its widget when the item is null and
 * skips any optional widget that was left null.
 */
using UnityEngine;

public class UI_ItemIconSetter : MonoBehaviour
{
	private UIButton	m_btItem;
	private UISprite	m_spItem;
	private UISprite	m_spLevel;
	private UISprite	m_spEquiped;
	private UILabel		m_lbRank;
	private UILabel		m_lbNumber;

    /// <summary>
    /// The optional widgets may stay null and the setters then skip them. The icon sprite is read
    /// from the button's tweenTarget, so that target must carry a UISprite.
    /// </summary>
    public void Init(UIButton btItem, UISprite spLevel = null, UILabel lbNumber = null, UISprite spEquiped = null, UILabel lbRank=null)
	{
		m_btItem 		= btItem;
		m_spItem 		= m_btItem.tweenTarget.GetComponent<UISprite>();
		m_spLevel 		= spLevel;
        m_spEquiped     = spEquiped;
		m_lbRank 		= lbRank;
		m_lbNumber 		= lbNumber;

		// Clearing here hides the button and every supplied optional widget until a real item
		// arrives.
		SetItem(null, null);
	}

	/// <summary>
	/// Finds the widgets by fixed child names. This overload never assigns m_spEquiped, so
	/// SetEquiped depends on the other Init having supplied it.
	/// </summary>
	public void Init()
	{
		m_btItem		= transform.Find("Bt_Item").GetComponent<UIButton>();
		m_spItem 		= m_btItem.tweenTarget.GetComponent<UISprite>();
		m_spLevel 		= transform.Find("Sp_Level").GetComponent<UISprite>();
		m_lbNumber 		= transform.Find("Lb_Number").GetComponent<UILabel>();
		m_lbRank 		= transform.Find("Lb_Rank").GetComponent<UILabel>();

		SetItem(null, null);
	}

	public void SetItem(ItemData item, EventDelegate.Callback callback)
	{
		SetIcon(item, m_btItem, m_spItem, callback);
		SetLevel(item, m_spLevel);
		SetNumber(item, m_lbNumber);
		SetRank(item, m_lbRank);
	}

    public void SetToughenInvenItem(ItemData equipItem, EventDelegate.Callback callback)
    {
        SetItem(equipItem, callback);

        // The Sp_Equip child is looked up by name on every call. It is shown only for an item
        // whose state is EQUIPED, and a null item hides it.
        if (equipItem != null && equipItem.m_eState == blame_messages.ItemStatus.EQUIPED)
        {
            transform.Find("Sp_Equip").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Sp_Equip").gameObject.SetActive(false);
        }
    }

    public void SetEquiped(bool bEquiped)
    {
        if (bEquiped)
        {
            m_spEquiped.gameObject.SetActive(true);
        }
        else
        {
            m_spEquiped.gameObject.SetActive(false);
        }
    }

    public void SetButtonState(UIButtonColor.State eState)
    {
        m_btItem.SetState(eState, false);
    }

    public void SetButtonCollider(bool bFlag)
    {
        m_btItem.GetComponent<Collider>().enabled = bFlag;
    }

    /// <summary>
    /// Sets the level sprite directly from a number, so 3 gives "ico_strengthen_3". Unlike the
    /// private overload, it never hides the sprite.
    /// </summary>
    public void SetLevel(int p_nLevel)
    {
        if (m_spLevel != null)
        {
            m_spLevel.spriteName = "ico_strengthen_" + p_nLevel;
            m_spLevel.gameObject.SetActive(true);
        }

    }


	/// <summary>
	/// A null item clears the atlas and all four state sprites and hides the button.
	/// </summary>
	private void SetIcon(ItemData equipItem, UIButton btItem, UISprite spItem, EventDelegate.Callback callback)
	{
		if(equipItem == null)
		{
			spItem.atlas 				= null;

			btItem.disabledSprite 		= null;
			btItem.hoverSprite 			= null;
			btItem.normalSprite 		= null;
			btItem.pressedSprite 		= null;

			btItem.gameObject.SetActive(false);
		}
		else
		{
			spItem.atlas 				= ResourceManager.instance.GetAtlas(equipItem.AtlasName);

			// The same sprite name goes into all four button states, so hovering, pressing or
			// disabling leaves the icon unchanged.
			btItem.disabledSprite 		= equipItem.SpriteName;
			btItem.hoverSprite 			= equipItem.SpriteName;
			btItem.normalSprite 		= equipItem.SpriteName;
			btItem.pressedSprite 		= equipItem.SpriteName;

			// EventDelegate.Set replaces any handlers already on onClick, so reusing the slot does
			// not stack callbacks.
			EventDelegate.Set(btItem.onClick, callback);

			btItem.gameObject.SetActive(true);
		}
	}

	private void SetLevel(ItemData equipItem, UISprite spLevel)
	{
		if(spLevel != null)
		{
			if(equipItem == null)
			{
				spLevel.gameObject.SetActive(false);
			}
			else
			{
				spLevel.spriteName = "ico_strengthen_" + equipItem.enchantLevel;

				spLevel.gameObject.SetActive(true);
			}
		}
	}

	private void SetNumber(ItemData equipItem, UILabel lbNumber)
	{
		if(lbNumber != null)
		{
			if(equipItem == null)
			{
				lbNumber.gameObject.SetActive(false);
			}
			else
			{
				// The text is always updated, but the label is shown only for counts above 1. A
				// count of 5 shows "x5", and a single item shows no label.
				int	nCount	= equipItem.StackCount;
				lbNumber.text = "x" + nCount;

				if(nCount > 1)
				{
					lbNumber.gameObject.SetActive(true);
				}
				else
				{
					lbNumber.gameObject.SetActive(false);
				}
			}
		}
	}

	private void SetRank(ItemData equipItem, UILabel lbRank)
	{
		if(lbRank != null)
		{
			if(equipItem == null)
			{
				lbRank.gameObject.SetActive(false);
			}
			else
			{
				// The grade is shown as its enum name.
				lbRank.text = equipItem.Grade.ToString();
				lbRank.gameObject.SetActive(true);
			}
		}
	}
}
