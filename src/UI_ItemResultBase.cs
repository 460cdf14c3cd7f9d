/*
 * Sets up an item result entry: Awake finds the experience bar and its label, creates an item icon
 * under the icon position child and hooks its background click, which only logs.
 */
using UnityEngine;
using ObteVex;

public class UI_ItemResultBase : MonoBehaviour
{
    private UI_ItemIcon m_ItemIcon;
    private UILabel m_lbExp;
    private UISlider m_pbExp;

    private void Awake()
    {
        m_pbExp = transform.FindChild("Pb_Exp").GetComponent<UISlider>();
        m_ItemIcon = KSUIManager.CreateUI("UI/Prefabs/UI_ItemIcon", transform.FindChild("UI_ItemIconPosition")).gameObject.AddComponent<UI_ItemIcon>();
        EventDelegate.Set(m_ItemIcon.btItemIocnBackground.onClick, ClickItemIconButton);
        // The label is searched under the slider, so m_pbExp has to be found first.
        m_lbExp = m_pbExp.transform.FindChild("Lb_Exp").GetComponent<UILabel>();
    }

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void ClickItemIconButton()
    {
        Debug.Log("ClickItemIconButton");
    }
}
