/*
 * Fills one item cell from an ItemData: the grade frame sprite and the item icon from its atlas,
 * plus, for any grade but NONE, the grade text and the name, both in the grade's colour.
 */
using UnityEngine;

public class UI_StageClearContent : MonoBehaviour {

	public void Init(ItemData itemData) {
		UISprite spItem 	= GetComponent<UISprite> ();
		
		UISprite spGrade 	= this.transform.FindChild ("Sp_Grade").GetComponent<UISprite> ();
		
		// The sprite name is built from the lowercased enum name, so NONE gives ico_grade_none.
		spGrade.spriteName = string.Format("ico_grade_{0}", itemData.Grade.ToString().ToLower());
		
		UISprite spIcon	= this.transform.Find ("Sp_Item").GetComponent<UISprite> ();
		spIcon.atlas = ResourceManager.instance.GetAtlas (itemData.AtlasName);
		spIcon.spriteName = itemData.SpriteName;
		
		// For NONE, the grade and name labels keep whatever they showed before.
		if(itemData.Grade != ItemData.eGRADE.NONE) {
			Color changeColor = ItemManager.instance.GetColorOfGrade(itemData.Grade);
			
			UILabel lbGrade 	= this.transform.Find ("Lb_Grade").GetComponent<UILabel> ();
			lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);
			lbGrade.color = changeColor;
			lbGrade.gameObject.SetActive(true);
			
			UILabel lbName 	= this.transform.Find ("Lb_Name").GetComponent<UILabel> ();
			lbName.text = itemData.ItemNameId;
			lbName.color = changeColor;
		}
	}

}
