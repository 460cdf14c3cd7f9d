/*
 * Wraps a two-button purchase dialog. Initialized finds the title, body, cost and button widgets
 * by child path, and the helper methods then set their text, sprites, click handlers and active
 * state.
 */
using UnityEngine;

public class UI_PurchasePopupTwoButton : BaseUIComponent
{
	public UILabel m_lbTitle;
	public UILabel m_lbBodeyText;
	public UILabel m_lbCostValue;
	public UISprite m_spCostIcon;
	public UIButton m_btLeftButton;
	public UIButton m_btRightButton;

	/// <summary>
	/// Must run before the fields are used, unless they were assigned elsewhere; the cost label and
	/// icon sit under the right button.
	/// </summary>
	public void Initialized()
	{
		// Title
		m_lbTitle = transform.Find("Title/Label").GetComponent<UILabel>();
		m_lbBodeyText = transform.Find("Title/Label_SlotCount").GetComponent<UILabel>();

		// BaseButton
		m_lbCostValue = transform.Find("Buttons/Bt_Right/Cost/Lb_Value").GetComponent<UILabel>();
		m_spCostIcon = transform.Find("Buttons/Bt_Right/Cost/icon").GetComponent<UISprite>();
		m_btLeftButton = transform.Find("Buttons/Bt_Left").GetComponent<UIButton>();
		m_btRightButton = transform.Find("Buttons/Bt_Right").GetComponent<UIButton>();
	}

	#region Class Public Method
	public void SetButtonCallBack( UIButton kUiButton, EventDelegate.Callback callBack = null )
	{
		EventDelegate.Set( kUiButton.onClick, callBack );
	}

	public void SetLabel( UILabel kLable, string kLabelText )
	{
		
		// Prefixes the text with two spaces.
		kLable.text = string.Format( "  {0}", kLabelText );
	}

	public void SetSpriteLabel( UISprite kSprite, string kSpriteAtlas, string kSpriteName )
	{
		kSprite.atlas = ResourceManager.instance.GetAtlas( kSpriteAtlas );
		kSprite.spriteName = kSpriteName;
	}

	/// <summary>
	/// Ignores a null object and calls SetActive only when the state actually changes.
	/// </summary>
	public void SetActive( GameObject go, bool kActive )
	{
		if( go == null )
		{
			return;
		}

		if( go.activeSelf != kActive )
		{
			go.SetActive( kActive );
		}
	}
	#endregion
}
