/*
 * Fills one item slot of the clear panel from an ItemData: a grade background, an icon from the
 * item's atlas, a rank sprite and the item name.
 */
using UnityEngine;

public class UI_ScenarioClear_Content : MonoBehaviour
{
	public void Init(ItemData itemData)
	{
        UISprite spBG             = GetComponent<UISprite>();
        // Sprite names come from the grade's enum name in upper case, e.g. a RARE grade gives
        // ico_big_grade_RARE.
        spBG.spriteName           = "ico_big_grade_" + itemData.Grade.ToString().ToUpper();

		UISprite spitemIcon       = transform.Find("Sp_Item").GetComponent<UISprite>();
		spitemIcon.atlas          = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spitemIcon.spriteName     = itemData.SpriteName;

		// An item of grade NONE still gets a background but leaves the rank sprite untouched.
		if(itemData.Grade != ItemData.eGRADE.NONE)
		{
			UISprite spGrade          = transform.Find("Sp_Grade").GetComponent<UISprite>();
			spGrade.spriteName        = "img_info_rank_" + itemData.Grade.ToString().ToUpper();
			spGrade.MakePixelPerfect();
		}

		UILabel lbTitle           = transform.Find("Lb_Name").GetComponent<UILabel>();
		lbTitle.text              = itemData.ItemNameId;

		switch(itemData.Grade)
		{
		case ItemData.eGRADE.MYTH:
			break;
		case ItemData.eGRADE.LEGEND:
			break;

		case ItemData.eGRADE.ANCIENT:
			break;

		case ItemData.eGRADE.HERO:
			break;

		case ItemData.eGRADE.RARE:
			break;

		case ItemData.eGRADE.PREMIUM:
			break;

		case ItemData.eGRADE.NORMAL:
			break;

		}
	}
}
