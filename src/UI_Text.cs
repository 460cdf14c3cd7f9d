/*
 * Shows one talk entry. Init looks up TextData by index, fills the text and name labels and the
 * character sprite, and MakePixelPerfect then sizes the sprite to its native dimensions.
 */
using UnityEngine;

public class UI_Text : BaseUIComponent
{
    public void Init( uint unTextIndex )
    {
        TextData textData = CDataManager.TextDatas[ unTextIndex ];

        UILabel lbText = transform.Find("Sprite/Lb_Text").GetComponent<UILabel>();
        lbText.text = textData.TalkData;

        UILabel lbName = transform.Find("Sprite/Lb_Name").GetComponent<UILabel>();
        lbName.text = textData.TalkName;

        UISprite spCharacter = transform.Find("Sprite/Sp_Character").GetComponent<UISprite>();
        spCharacter.atlas = ResourceManager.instance.GetAtlas( textData.Atlas );
        spCharacter.spriteName = textData.Sprite;
        spCharacter.MakePixelPerfect();
    }
}
