/*
 * Shows a centred, confirm-only summary of a jewel with its name, icon, grade, sell price and
 * description. The toughen label and progress bar are hidden. Confirm deletes the
 * Jewel_CenterPopup component.
 */
using UnityEngine;

public class UI_Jewel_CenterPopup : UI_Inventory_ItemPopup
{
	public void Init( ItemData itemData )
	{
		UIButton buttonConfirm = transform.Find( "UI_Buttons/Bt_Confirm" ).GetComponent< UIButton >();
		EventDelegate.Set( buttonConfirm.onClick, () => {
				ClickConfirm();
			});

		// Item
		UILabel labelName  = transform.Find( "UI_Name/Lb_Name" ).GetComponent< UILabel >();
		labelName.text = itemData.ItemNameId;

		UISprite spriteIcon = transform.Find( "UI_Item/Sp_Item" ).GetComponent< UISprite >();
		spriteIcon.atlas = ResourceManager.instance.GetAtlas( itemData.AtlasName );
		spriteIcon.spriteName = itemData.SpriteName;

		UILabel labelGrade  = transform.Find( "UI_Item/Lb_Grade" ).GetComponent< UILabel >();
		labelGrade.text = ItemManager.instance.GetGradeText( itemData.Grade );
		labelGrade.color = ItemManager.instance.GetColorOfGrade( itemData.Grade );

		// BG
		UISprite spriteRank = transform.Find( "UI_Item/Sp_Rank_bg" ).GetComponent< UISprite >();
		// The rank background sprite name is built from the grade enum's name in lower case, so
		// each grade needs a sprite with that suffix in the atlas.
		spriteRank.spriteName = "bg_item_info_" + itemData.Grade.ToString().ToLower();

		// Info
		UILabel labelSell = transform.Find( "UI_Infos/UI_Sell/Label" ).GetComponent< UILabel >();
		InitPrice( labelSell, itemData );

		UILabel labelToughen = transform.Find( "UI_Stat/Lb_Toughen" ).GetComponent< UILabel >();
		UISlider sliderExp = transform.Find( "UI_Stat/Progress Bar" ).GetComponent< UISlider >();

		// This popup hides toughen progress entirely.
		sliderExp.gameObject.SetActive( false );
		labelToughen.gameObject.SetActive( false );

		UILabel labelDesc = transform.Find( "UI_Info/Label" ).GetComponent< UILabel >();
		labelDesc.text = itemData.ItemHistoryId;
	}

	void ClickConfirm()
	{
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Jewel_CenterPopup );
	}
}
