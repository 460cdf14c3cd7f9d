/*
 * Shows a promotion result by handing the equipment item to a result layer added in Awake, and
 * closes the popup through SceneManager when the touch button is pressed.
 */
using UnityEngine;
using ObteVex;

public class UI_PromotionResult : BaseUIComponent 
{
    private UI_ToughenResultInformationLayer m_ToughenItemLayer;

    private void Awake()
    {
        m_ToughenItemLayer = transform.FindChild("UI_ResultItem").gameObject.AddComponent<UI_ToughenResultInformationLayer>();
        UIButton bt = transform.FindChild("Bt_Touch").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickTouchButton);
    }

    public void Init(ItemData equipItem)
    {
        // Awake must have run first, because the layer is created there.
        m_ToughenItemLayer.Init(equipItem);
    }

    void ClickTouchButton()
    {
        Debug.Log("ClickTouchButton");
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PromotionResult);
    }
}
