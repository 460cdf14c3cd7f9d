/*
 * Shows one info panel for each of four timed fixed-price boosts (speed, attack, exp, defense),
 * each with a title holding the effect multiplier and a remaining-time label. Awake finds the
 * "UI_info_<type>" children, caches their two labels, hides every panel and then registers with
 * FixedPriceManager. SetActive shows or hides one panel and writes its title. Update rewrites the
 * remaining-time text each frame for every entry in the dictionary passed in through
 * DicFixedPriceData. That dictionary must be assigned before the first Update, or the foreach over
 * null throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ShopInfo : BaseUIComponent 
{
    private enum eLabelKind { TITLE, TEXT } // TITLE : 제목 , TEXT : 정보
   
    #region Variables

    private Dictionary<ShopData.eNITEM_TYPE,FixedPriceData> m_dicFixedPriceData;
    /// <summary>
    /// The keys are the only item types this panel supports. Awake replaces the null values with
    /// the found child transforms.
    /// </summary>
    private Dictionary<ShopData.eNITEM_TYPE, Transform> m_dicInfoTran = new Dictionary<ShopData.eNITEM_TYPE, Transform>() 
                                                                    {
                                                                        { ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP, null },
                                                                        { ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP, null },
                                                                        { ShopData.eNITEM_TYPE.FIXED_PRICE_EXPUP, null },
                                                                        { ShopData.eNITEM_TYPE.FIXED_PRICE_DEFENCEUP, null }
                                                                    };
    /// <summary>
    /// Title formats; {0} receives the effect as a multiplier.
    /// </summary>
    private Dictionary<ShopData.eNITEM_TYPE, string> m_dicTitle = new Dictionary<ShopData.eNITEM_TYPE, string>()
                                                                {
                                                                    {ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP,"SPDx{0}" },
                                                                    {ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP,"ATKx{0}"},
                                                                    {ShopData.eNITEM_TYPE.FIXED_PRICE_EXPUP,"EXPx{0}"},
                                                                    {ShopData.eNITEM_TYPE.FIXED_PRICE_DEFENCEUP,"DEFx{0}"}
                                                                };
    /// <summary>
    /// Per item type, the title and time labels, filled in Awake.
    /// </summary>
    private Dictionary<ShopData.eNITEM_TYPE, Dictionary<eLabelKind, UILabel>> m_dicLabel;

    #endregion
    #region Get & Set

    public Dictionary<ShopData.eNITEM_TYPE, FixedPriceData> DicFixedPriceData
    {
        set
        {
            m_dicFixedPriceData = value;
        }
    }

    #endregion
    #region Unity Methods

    void Awake()
    {
        // 초기화
        m_dicLabel = new Dictionary<ShopData.eNITEM_TYPE, Dictionary<eLabelKind, UILabel>>();

        Transform tranRoot = null;
        Transform tranChild = null;
        UILabel lbTitle = null;
        UILabel lbValue = null;

        string keyName = string.Empty;

        // The keys are copied first because assigning m_dicInfoTran[eItemType] while enumerating
        // its Keys collection would invalidate the enumerator and throw.
        List<ShopData.eNITEM_TYPE> allKeys = new List<ShopData.eNITEM_TYPE>(m_dicInfoTran.Keys);
        foreach ( ShopData.eNITEM_TYPE eItemType in allKeys )
        {
            // ui_Info 오브젝트 검색.
            keyName = eItemType.ToString();
            m_dicInfoTran[eItemType] = this.transform.FindChild("UI_info_" + keyName);

            tranRoot = m_dicInfoTran[eItemType];            // ui_Info 루트 오브젝트.            
            tranChild = tranRoot.FindChild("Lb_Title");     // 제목 라벨.
            lbTitle = tranChild.GetComponent<UILabel>();    
            tranChild = tranRoot.FindChild("Lb_Value");     // 시간 라벨.
            lbValue = tranChild.GetComponent<UILabel>();
            
            //딕셔너리에 라벨 추가
            m_dicLabel.Add(eItemType, new Dictionary<eLabelKind, UILabel>()
                                                {
                                                    { eLabelKind.TITLE, lbTitle },
                                                    { eLabelKind.TEXT, lbValue }
                                                });
            // 비활성화.
            tranRoot.gameObject.SetActive(false);
        }

        // Registration comes last, after every label is cached, so the manager can call SetActive
        // right away.
        FixedPriceManager.Instance.OnUiLoaded( this );
    }

    #endregion
    #region Public Methods

	// 버튼 할인 효과 & 제목 설정.
    public void SetActive( ShopData kShopData, bool bActive )
    {
        float fEffect = kShopData.EffectRatio * 0.01f;
        ShopData.eNITEM_TYPE eItemType = kShopData.ItemType;

        // 해당 버튼 활성화 여부 설정.
        m_dicInfoTran[eItemType].gameObject.SetActive( bActive );

        // 타이틀 및 버튼 할인 설정효과.
        m_dicLabel[eItemType][eLabelKind.TITLE].text = string.Format(m_dicTitle[eItemType], fEffect);
        
    }    

    #endregion

    #region Private Methods
    /// <summary>
    /// Refreshes the time text even for hidden panels. Every key in m_dicFixedPriceData must be one
    /// of the four types, or m_dicLabel throws.
    /// </summary>
    void Update()
    {
        FixedPriceData kFixedPriceData = null;        

        foreach ( KeyValuePair<ShopData.eNITEM_TYPE, FixedPriceData> kItemData in m_dicFixedPriceData)
        {
            kFixedPriceData = kItemData.Value;            
           // 타이머 갱신
            m_dicLabel[kItemData.Key][eLabelKind.TEXT].text = kFixedPriceData.RemainTimeText;          
        }
    }
    #endregion
}
