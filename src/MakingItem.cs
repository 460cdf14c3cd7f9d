/*
 * Describes crafting recipes and level-up previews. MakingItem holds one recipe's table index,
 * result item code, part byte, commission, and code-and-count material pairs added through
 * AddMaterialInfoList. MaterialNextDataInfo adds the materials' experience to an item's, walks the
 * level table to find the resulting level and leftover progress, and prices the operation per
 * material.
 */
using System;
using System.Collections.Generic;

public class MakingItem
{
    public class MaterialInfo
    {
        private uint m_unItem_Code;
        private uint m_unCount;
        
        public MaterialInfo()
	    {
		    m_unItem_Code = 0;
            m_unCount = 0;
	    }
    	
	    ~MaterialInfo()
	    {
	    }
    	
	    public uint unItem_Code
	    {
		    get { return m_unItem_Code; }
            set { m_unItem_Code = value; }
	    }
	    
	    public uint unCount
	    {
		    get { return m_unCount; }
            set { m_unCount = value; }
	    }

    };
    
    private int m_nExcelSequenceIndex;		// 구조물 테이블 Sequence Index
    private uint m_unIndex;					// 조합아이템 인덱스.
    private uint m_unMakeItem;				// 조합결과 아이템 코드
    private byte m_byItemSubKind;			// 아이템 부위
    private uint m_unMakeCommission;		// 조합 수수료
    private List<MaterialInfo> m_MaterialInfoList;

    public MakingItem()
    {
        m_MaterialInfoList = new List<MaterialInfo>();
    }

    ~MakingItem()
	{
	}

    public void AddMaterialInfoList(MaterialInfo p_MaterialInfo)
    {
        m_MaterialInfoList.Add(p_MaterialInfo);
    }

    public MakingItem Clone()
    {
        MakingItem NodeData = new MakingItem();

        // MemberwiseClone makes a shallow copy, so the clone shares materialInfoList with the
        // original and a material added to one shows up in both.
        NodeData = (MakingItem)this.MemberwiseClone();

        return NodeData;
    }

    public int nExcelSequenceIndex
	{
		get { return m_nExcelSequenceIndex; }
		set { m_nExcelSequenceIndex = value; }
	}
	
	public uint unIndex
	{
		get { return m_unIndex; }
		set { m_unIndex = value; }
	}
	
	public uint unMakeItem
	{
		get { return m_unMakeItem; }
		set { m_unMakeItem = value; }
	}
	
	public byte byItemSubKind
	{
		get { return m_byItemSubKind; }
		set { m_byItemSubKind = value; }
	}
	
	public uint unMakeCommission
	{
		get { return m_unMakeCommission; }
		set { m_unMakeCommission = value; }
	}

    public List<MaterialInfo> materialInfoList
    {
        get { return m_MaterialInfoList; }
        set { m_MaterialInfoList = value; }
    }
}

public class MaterialNextDataInfo
{
    public long resultLevel { get; private set; }
    public float expPercent { get; private set; }
    /// <summary>
    /// 계산시 획득 에메랄드 합산
    /// </summary>
    public uint price { get; private set; }

    public MaterialNextDataInfo(ItemData p_Item, List<ItemData> materials)
    {
        uint materialExp = 0;

        for (int k = 0; k < materials.Count; k++)
        {
            materialExp = materialExp + materials[k].ItemExp;
        }
        // The uint cast drops the item's fractional experience before the material experience is
        // added.
        uint totalExp = (uint)p_Item.m_fExp + materialExp;

        // Each pass spends the requirement of the current level and stops at the first level whose
        // requirement exceeds what is left. Example: level 3 with 50 experience plus materials
        // worth 100 and 200 gives 350; if level 3 needs 200 and level 4 needs 300, 150 remains and
        // resultLevel ends at 4.
        for (int level = p_Item.m_lLevel; level <= p_Item.MaxLevel; level++)
        {
            int Tgl = ItemManager.instance.GetTgl(p_Item, level);

            resultLevel = level;

            if (ItemManager.instance.ItemLvPriceByTgl[Tgl].Exp <= totalExp)
            {
                totalExp -= ItemManager.instance.ItemLvPriceByTgl[Tgl].Exp;
            }
            else
            {
                break;
            }
        }

        int TglForName = ItemManager.instance.GetTgl(p_Item, (int)resultLevel);
        // At MaxLevel the progress is 0. Otherwise it is the leftover divided by the requirement
        // of the level where the loop stopped, which is below 1 after an early stop (150/300 = 0.5
        // in the example).
        if (p_Item.MaxLevel == resultLevel)
        {
            expPercent = 0;
        }
        else
        {
            expPercent = (totalExp / (float)ItemManager.instance.ItemLvPriceByTgl[TglForName].Exp);
        }

        int Tgl_Price = ItemManager.instance.GetTgl(p_Item, p_Item.m_lLevel);
        // The price uses the row for the item's starting level, not the resulting one, multiplied
        // by the material count.
        price = ItemManager.instance.ItemLvPriceByTgl[Tgl_Price].EnchantPrice * (uint)materials.Count;

    }

}
