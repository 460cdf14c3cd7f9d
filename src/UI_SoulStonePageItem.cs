/*
 * Drives one page tab: Awake caches the button on this object plus an active and a disabled sprite
 * and label, and callers then set the caption and switch which pair is visible.
 */
using UnityEngine;

public class UI_SoulStonePageItem : MonoBehaviour 
{
    private UIButton m_btPage;
    private UILabel m_lbActiveName;
    private UILabel m_lbDisableName;
    private UISprite m_spActive;
    private UISprite m_spDisable;

    private void Awake()
    {
        m_btPage = this.transform.GetComponent<UIButton>();
        m_lbActiveName = this.transform.FindChild("Lb_ActiveName").GetComponent<UILabel>();
        m_lbDisableName = this.transform.FindChild("Lb_DisableName").GetComponent<UILabel>();
        m_spActive = this.transform.FindChild("Sp_Active").GetComponent<UISprite>();
        m_spDisable = this.transform.FindChild("Sp_Disable").GetComponent<UISprite>();
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// The two pairs are always set opposite, so exactly one sprite and one label show for either
    /// value.
    /// </summary>
    public void SelectEnable(bool p_bEnable)
    {
        m_spActive.gameObject.SetActive(p_bEnable);
        m_spDisable.gameObject.SetActive(!p_bEnable);
        m_lbActiveName.gameObject.SetActive(p_bEnable);
        m_lbDisableName.gameObject.SetActive(!p_bEnable);
    }

    /// <summary>
    /// Both labels get the same text so the caption stays right after SelectEnable switches pairs.
    /// </summary>
    public void SetName(string p_strName)
    {
        m_lbActiveName.text = p_strName;
        m_lbDisableName.text = p_strName;
    }

    public UIButton btPage
    {
        get { return m_btPage; }
        set { m_btPage = value; }
    }
}
