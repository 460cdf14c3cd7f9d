/*
 * Drives the item-dismantling screen. Selecting an item shows its icon and name and lists the
 * materials it can yield, with min–max counts, in a centred row of slots. The dismantle button
 * sends the selected item's server id and plays the effect. When SetDecompositionResult is called,
 * the material panel is swapped for the result panel, whose fields stay hidden until a coroutine
 * reveals them one real-time second later. The slots are built once in InitState, one per
 * EOrichalconClass value, and are reused for every selection, while m_SelectedItem links selection
 * to the send step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 아이템 분해 State
/// </summary>
public class BlacksmithShopState_Decomposition : BlacksmithShopState
{
    //--------------------------------------Private

    public class GainableSlot
    {
        /// <summary>
        /// A slot counts as usable once InitState has assigned its GameObject.
        /// </summary>
        public bool     IsEnable()  {   return SlotObject != null;  }
        public GameObject SlotObject { get; set; }
        public UISprite   IconSprite { get; set;  }
        public UILabel    NameLabel { get; set; }
        public UILabel    CountLabel { get; set; }
        /// <summary>
        /// Moves only the local x position and keeps y and z as they were laid out.
        /// </summary>
        public void SetPotisionX(float fX)
        {
            Transform tran = SlotObject.transform;
            Vector3 v3LocalPos = tran.localPosition;

            tran.localPosition = new Vector3(fX, v3LocalPos.y, v3LocalPos.z);
        }
    }

    //-------------------------------------Field

    private Dictionary<EOrichalconClass, GainableSlot> m_dicGainableSlot;

    /// <summary>
    /// Seconds of real time between the result's arrival and revealing the result fields.
    /// </summary>
    const float CONST_WAIT_TIME = 1.0f;


    /// <summary>
    /// Supplies an item's icon, name and grade through ItemExtraction; it is created in the
    /// constructor body, so it is still null while InitState runs.
    /// </summary>
    BlacksmithShopDecomposition m_kDecomposition;

    GameObject m_kDecompositionObject;
    GameObject m_kEquipmentsObject;
    GameObject m_kGainableObject;
    GameObject m_kResultObject;

    ItemData   m_SelectedItem;
    RealtimeParticale m_DecompEffects;


    /// <summary>
    /// Horizontal spacing between gainable slots, in the same local units as the frame width.
    /// </summary>
    float IMAGE_GAP = 22;
    /// <summary>
    /// Width of one slot frame, read once in InitState and used in the layout of every slot.
    /// </summary>
    float m_fImageWidth;

    

    //--------------------------------------Public

    public BlacksmithShopState_Decomposition(EBlacksmithShopState eBlacksmithState,
                               Transform kRootTran,
                               BlacksmithShopUiLayer  kUiLayer,
                               UI_BlacksmithShop_PartySlot kUiPartySlot,
                               BlacksmithShopState.DelegateSetState delegateFunc)
                                : base(eBlacksmithState, kRootTran, kUiLayer,kUiPartySlot,delegateFunc)
    {
        m_kDecomposition = new BlacksmithShopDecomposition();
    }

    #region State

    protected override void InitState()
    {
        // Built here rather than in the constructor because InitState runs from the base
        // constructor, before the derived constructor body.
        m_dicGainableSlot = new Dictionary<EOrichalconClass, GainableSlot>();


        m_kDecompositionObject = m_dicUiObject[EBlacksmithShopObject.UI_DECOMPOSITION];
        m_kEquipmentsObject = m_dicUiObject[EBlacksmithShopObject.UI_EQUIPMENTS];
        m_kGainableObject = m_dicUiObject[EBlacksmithShopObject.UI_DECOMP_GAINABLE];
        m_kResultObject = m_dicUiObject[EBlacksmithShopObject.UI_DECOMP_RESULT];

        SetButton(EBlacksmithShopObject.BT_DECOMPOSITION, OnDecomposition);
        SetButton(EBlacksmithShopObject.BT_DECOMPOSITION_BACK, OnBack);

        Transform tranGainable = null;
        Transform tranSlot = null;
        GainableSlot slot = null;
        int nCount = 0;
        UISprite spriteFrame = null;
        // Enum order picks the child: the nth EOrichalconClass value binds to UI_GainSlot{n}, so
        // the panel needs one such child per value, or FindChild returns null and the next line
        // throws.
        foreach (EOrichalconClass eClass in System.Enum.GetValues(typeof(EOrichalconClass)))
        {
            slot = new GainableSlot();
            m_dicGainableSlot.Add(eClass, slot);

            tranGainable = m_kGainableObject.transform.FindChild("UI_GainSlot" + nCount);
            slot.SlotObject = tranGainable.gameObject;

            tranSlot = slot.SlotObject.transform;
            slot.IconSprite = tranSlot.FindChild("Sp_Icon").GetComponent<UISprite>();
            slot.NameLabel = tranSlot.FindChild("Lb_Name").GetComponent<UILabel>();
            slot.CountLabel = tranSlot.FindChild("Lb_Count").GetComponent<UILabel>();

            // Every slot starts hidden; SetGainableMaterial shows only the slots an item yields.
            slot.SlotObject.SetActive(false);

            nCount++;
        }

        // After the loop tranSlot points at the last slot, and that slot's frame width stands in
        // for all of them.
        spriteFrame = tranSlot.FindChild("Sp_Frame").GetComponent<UISprite>();
        m_fImageWidth = spriteFrame.width;


        m_DecompEffects = GetRealtimeParticle(EBlacksmithShopObject.FX_DECOMPOSITION);
        // Kept stopped until a dismantle request is sent.
        m_DecompEffects.Stop();
    }

    protected override void ResetState()
    {
    }

    protected override void OnState()
    {

        // Each entry starts with no selection, so OnDecomposition does nothing until an item is
        // picked.
        m_SelectedItem = null;
        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION_ITEM, false);
        SetActive(EBlacksmithShopObject.BT_DECOMPOSITION,     true);
        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION, true);
        ResetLabel(EBlacksmithShopObject.LB_DECOMPOSITION_ITEM_NAME);
        m_DecompEffects.Stop();


        m_kGainableObject.SetActive(true);
        m_kResultObject.SetActive(false);
    }

    protected override void OnSelectedItem(ItemData kItemData)
    {
		// A locked item only shows a popup and returns before anything changes, so any earlier
		// selection and its display stay as they were.
		if (kItemData.itemIsLock)
		{
			string strPopupText = "잠긴 아이템은 분해할 수 없습니다.";

			PopupManager.instance.ShowPopupOneButton(strPopupText,
													  CDataManager.m_LocalText["ok"],
													  null,
												false);
			return;
		}

        // Hides the slots left from the previous selection before the new material list is built.
        AllGainSlotInActive();

        ItemDataExtension kItemDataEx = m_kDecomposition.ItemExtraction(kItemData);

        m_SelectedItem = kItemData;
        EquipDismantleItemSlot(kItemDataEx);
        SetGainableMaterial(kItemData);

        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION, false);

        m_kGainableObject.SetActive(true);
        m_kResultObject.SetActive(false);

    }

    private void EquipDismantleItemSlot(ItemDataExtension kItemDataEx)
    {
        // Set InfoSlot
        SetSprite(EBlacksmithShopObject.SP_DECOMPOSITION_ITEM, kItemDataEx.Atlas, kItemDataEx.SpriteName);
        SetLabel(EBlacksmithShopObject.LB_DECOMPOSITION_ITEM_NAME, kItemDataEx.ItemName, kItemDataEx.Grade);

        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION_ITEM, true );
    }

    private void SetGainableMaterial(ItemData kItemData)
    {
        ItemManager kItemMgr = ItemManager.instance;

        // The indexer throws if the item's dismantleID has no entry in ItemDismantleDataDic.
        List<ItemDismantleData> listDismanteData = kItemMgr.ItemDismantleDataDic[kItemData.dismantleID];

        // 재료 획득.

        int nCount = listDismanteData.Count;
        ItemDismantleData dismantleData = null;

        ItemData itemData = null;
        uint nItemIndex = 0;
        EOrichalconClass eOrichalconClass = EOrichalconClass.ORICHALCON_BOTTOM;
        GainableSlot slot = null;
        UISprite sprIcon = null;

        List<EOrichalconClass> listOrichalconClass = new List<EOrichalconClass>();

        //texture
        for (int i = 0; i < nCount; i++)
        {
            dismantleData = listDismanteData[i];
            nItemIndex = dismantleData.m_OutPutItemIndex;
            itemData = kItemMgr.m_dicItemdataByItemCode[nItemIndex];
            // The output item code is cast directly to EOrichalconClass, so each dismantle output
            // must equal one of the enum's values for the slot lookup below to succeed.
            eOrichalconClass = (EOrichalconClass)nItemIndex;

            slot = m_dicGainableSlot[eOrichalconClass];

            sprIcon = slot.IconSprite;


            if (sprIcon.spriteName != itemData.ItemNameId)
            {
                sprIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
                sprIcon.spriteName = itemData.SpriteName;
                slot.NameLabel.text = itemData.ItemNameId;
            }

            // Shows the count as a range, so for example a min of 2 and a max of 5 give "x2~5".
            slot.CountLabel.text = string.Format("x{0}~{1}",
                                                 dismantleData.m_OutPutItemMinCount,
                                                 dismantleData.m_OutPutItemMaxCount);

            listOrichalconClass.Add(eOrichalconClass);
        }

        // Hides every slot again so that only the classes collected above are activated by the
        // layout loop.
        AllGainSlotInActive();

        // Position 계산.
        // Image단일 WIDTH
        // 넓이
        Vector3 v3Min = Vector3.zero;

        // Total row width; for example 3 slots of width 100 with a gap of 22 give 3*100 + 2*22 =
        // 344.
        float fWidth = nCount * m_fImageWidth + (nCount - 1) * IMAGE_GAP;

        // Starts at the centre of the first slot so the row is centred on x = 0: -172 + 50 = -122,
        // then each step adds 122, giving -122, 0 and 122. With no outputs the loop never runs and
        // no slot is shown.
        float fPosX = -(fWidth * 0.5f) + (m_fImageWidth * 0.5f);

        int nSort = 0;
        foreach (EOrichalconClass eClass in listOrichalconClass)
        {
            slot = m_dicGainableSlot[eClass];
            slot.SetPotisionX(fPosX);
            slot.SlotObject.SetActive(true);

            fPosX += m_fImageWidth + IMAGE_GAP;

            nSort++;
        }
    }

    /// <summary>
    /// Fills the result fields but keeps them hidden; ShowResultItem, started here, reveals them after
    /// the effect delay.
    /// </summary>
    protected override void OnSetSetDecompositionResult(ItemData baseMat)
    {
        ItemDataExtension kItemDataEx = m_kDecomposition.ItemExtraction(baseMat);

        SetSprite(EBlacksmithShopObject.SP_DECOMP_RESULT_ITEM_ICON, kItemDataEx.Atlas, kItemDataEx.SpriteName);
        SetLabel(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_NAME, baseMat.ItemNameId, baseMat.Grade);
        // Shows the stacked amount gained, so an m_nAddStackCount of 4 gives "x4".
        SetLabel(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_COUNT, string.Format("x{0}", baseMat.m_nAddStackCount));



        // Hides the selected-item display and the newly filled result fields, so
        // ShowResultItemInfo only has to activate them later.
        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION_ITEM, false);
        SetActive(EBlacksmithShopObject.LB_DECOMPOSITION_ITEM_NAME, false);
        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_NAME, false);
        SetActive(EBlacksmithShopObject.SP_DECOMP_RESULT_ITEM_ICON, false);
        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_COUNT, false);

        // Swaps the material panel for the result panel, the reverse of what OnState and
        // OnSelectedItem do.
        m_kGainableObject.SetActive(false);
        m_kResultObject.SetActive(true);

        SetActive( EBlacksmithShopObject.SP_DECOMPOSITION, true);

        // This class does not derive from MonoBehaviour, so the delay runs through MainManager's
        // StartCoroutine.
        MainManager.instance.StartCoroutine(ShowResultItem());
    }

    private void ShowResultItemInfo()
    {

        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_NAME, true);
        SetActive(EBlacksmithShopObject.SP_DECOMP_RESULT_ITEM_ICON, true);
        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_COUNT, true);
    }

    IEnumerator ShowResultItem()
    {
        // Waits in real time, so a changed Time.timeScale does not stretch or shorten the delay.
        yield return new WaitForSecondsRealtime(CONST_WAIT_TIME);

        ShowResultItemInfo();
    }

    /// <summary>
    /// Clears the selection, so OnDecomposition sends nothing until the next pick, and hides the
    /// selection fields, the result fields and every gainable slot; it leaves the panels' active
    /// state as it is.
    /// </summary>
    public void Reset()
    {
        m_SelectedItem = null;

        SetActive(EBlacksmithShopObject.SP_DECOMPOSITION_ITEM, false);
        SetActive(EBlacksmithShopObject.LB_DECOMPOSITION_ITEM_NAME, false);
        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_NAME, false);
        SetActive(EBlacksmithShopObject.SP_DECOMP_RESULT_ITEM_ICON, false);
        SetActive(EBlacksmithShopObject.LB_DECOMP_RESULT_ITEM_COUNT, false);

        AllGainSlotInActive();
    }


    protected override void OnClose()
    {
    }
    protected override void OnDestroy()
    {
        // Drops references and empties the slot dictionary, so a later AllGainSlotInActive loops
        // over nothing.
        m_kDecomposition = null;

        m_kDecompositionObject = null;
        m_kEquipmentsObject = null;

        m_dicGainableSlot.Clear();
    }
    #endregion

    #region Button Event

    private void OnDecomposition()
    {
        // With no item selected, nothing is sent and no effect plays.
        if (m_SelectedItem == null)
            return;

        List<long> listUniqueID = new List<long>();

        listUniqueID.Add(m_SelectedItem.m_lServerUniqueId);

        // Sends a one-element id list; the result panel changes only when SetDecompositionResult
        // is called later.
        NetworkManager.instance.networkSender.SendDismatleItem(listUniqueID);

        m_DecompEffects.Play();

        Debug.Log("분해하기 m_SelectedItem = " + m_SelectedItem.ItemNameId);
    }

    private void OnBack()
    {
        // Asks the owner, through the delegate held by the base class, to switch to the main menu
        // state.
        SetState(EBlacksmithShopState.MAIN_MENU);

    }
    private void AllGainSlotInActive()
    {
        GainableSlot slot = null;

        // Hides every slot built in InitState, whether or not the current item uses it.
        foreach (KeyValuePair<EOrichalconClass, GainableSlot> kKeyValue in m_dicGainableSlot)
        {
            slot = kKeyValue.Value;
            slot.SlotObject.SetActive(false);
        }
    }
    #endregion
}
