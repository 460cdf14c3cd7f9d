/*
 * Builds one summon result card under a given parent: the summon class picks the normal or rare
 * card prefab, then the portrait face, a row of grade stars and three count labels are filled in.
 * The constructor stores the completion callback before Init runs, because Init hands that
 * callback to the card's GachaSummonCardAnimation through SetAnimationFinshied. After
 * construction, Advent activates the card object.
 */
using System;
using UnityEngine;
using blame_messages;
using System.Collections.Generic;

public class SummonCard
{
    GameObject m_kSummonCardObject;

    ESummonCardTier m_eCardTier;

    ERandomBoxTier m_eSelectedRandomBox = ERandomBoxTier.NORMAL;

    int m_nGainCardCount;
    int m_nCurrentCardCount;
    int m_nNextGradeCardCount;

    System.Action m_delegateComplete;

    public SummonCard( KeyValuePair<SummonData, PetInfo> pairSummonData, int nGainTotalCardCount, Transform kRoot, ERandomBoxTier eRandomBoxTier, System.Action delegateComplete, Vector3 vecPosition )
    {
        m_eSelectedRandomBox = eRandomBoxTier;
        m_delegateComplete = delegateComplete;

        Init( pairSummonData, nGainTotalCardCount, kRoot, vecPosition );
    }

    public GameObject SummonCardObject { get { return m_kSummonCardObject; } }

    /// <summary>
    /// Setting this changes only the field; the animation keeps the delegate it was given in Init.
    /// </summary>
    public System.Action Complete { get { return m_delegateComplete; } set { m_delegateComplete = value; } }

    void Init( KeyValuePair<SummonData, PetInfo> pairSummonData, int nGainTotalCardCount, Transform kRoot, Vector3 vecPosition )
    {
        SummonData a_shopdata = pairSummonData.Key;
        PetInfo petinfo = pairSummonData.Value;

        GameObject a_obj = null;
        Transform a_kSummonCardTransform = null;
        Transform a_Tran = null;

        Transform a_kCopyPortraitTran = null;
        Transform a_kCopyStarTran = null;
        GachaSummonCardAnimation a_kGachaSummonCardAnimation = null;

        UISprite a_PetSprite = null;
        UILabel a_CountUILabel = null;

        Vector3 a_Pos = Vector3.zero;

        Vector2 starSize = Vector2.zero;

        int a_Grade = a_shopdata.Grade;


        bool bRare = false;

        // Class 1 gives NORMAL and classes 2 and 3 give RARE; any other class leaves m_eCardTier
        // at its default enum value.
        switch( a_shopdata.m_SummonClass )
        {
            case 1: m_eCardTier = ESummonCardTier.NORMAL; break;
            case 2: bRare = true;
                break;
            case 3: bRare = true;
                break;
        }
        if( bRare == true )
        {
            m_eCardTier = ESummonCardTier.RARE;
        }


        // NGUITools.AddChild instantiates the tier prefab under kRoot before it is positioned.
        a_obj = SummonCardTier.GetPrefab(m_eCardTier);
        m_kSummonCardObject = NGUITools.AddChild(kRoot.gameObject, a_obj);

        a_kSummonCardTransform = m_kSummonCardObject.transform;
        a_kSummonCardTransform.localPosition = vecPosition;

        a_kGachaSummonCardAnimation = m_kSummonCardObject.GetComponent<GachaSummonCardAnimation>();
        a_kGachaSummonCardAnimation.SetAnimationFinshied(m_delegateComplete);

        a_kCopyPortraitTran = a_kSummonCardTransform.FindChild("Portrait");

        a_Tran = a_kCopyPortraitTran.FindChild("Sprite_Face");
        a_PetSprite = a_Tran.GetComponent<UISprite>();

        a_PetSprite.spriteName = a_shopdata.m_PlayerSummonIconName;

        a_Tran = a_kCopyPortraitTran.FindChild("Sprite_Star");
        a_PetSprite = a_Tran.GetComponent<UISprite>();

        starSize = a_PetSprite.localSize;

        a_obj = a_Tran.gameObject;
        // Each pass clones the previous clone and places it at the template star's position plus i
        // star widths, so grade 3 puts stars at offsets 0, w and 2w; a grade of 0 or less adds
        // none.
        for( int i = 0; i < a_Grade; i++ )
        {
            a_kCopyStarTran = CopyObject(a_obj, a_kCopyPortraitTran);
            a_Pos = a_Tran.localPosition;
            a_Pos.x += i * starSize.x;
            a_kCopyStarTran.localPosition = a_Pos;

            a_obj = a_kCopyStarTran.gameObject;
            a_obj.SetActive(true);
        }


        m_nNextGradeCardCount = NpcManager.instance.NextGradePieceCount(a_shopdata);

        m_nGainCardCount = (int)petinfo.count;
        // Subtracts the batch's total gain from nCount: with nCount 12 and 5 cards gained in
        // total, the label shows 7, followed by "+N" from the pet info count and "/M" for the next
        // grade.
        m_nCurrentCardCount = a_shopdata.nCount - nGainTotalCardCount;

        a_Tran = a_kCopyPortraitTran.FindChild("Text_CurrentCardCount");
        a_CountUILabel = a_Tran.GetComponent<UILabel>();
        a_CountUILabel.text = "" + m_nCurrentCardCount;

        a_Tran = a_kCopyPortraitTran.FindChild("Text_GainCardCount");
        a_CountUILabel = a_Tran.GetComponent<UILabel>();
        a_CountUILabel.text = string.Format("+{0}", m_nGainCardCount);

        a_Tran = a_kCopyPortraitTran.FindChild("Text_NextGradeCount");
        a_CountUILabel = a_Tran.GetComponent<UILabel>();
        a_CountUILabel.text = string.Format("/{0}", m_nNextGradeCardCount);
    }

    /// <summary>
    /// Only activates the card; Init does not change its active state.
    /// </summary>
    public void Advent()
    {
        m_kSummonCardObject.SetActive(true);
    }

    /// <summary>
    /// SetParent keeps the world transform, so scale and local position are reset afterwards to sit
    /// at the parent's origin at unit scale.
    /// </summary>
    Transform CopyObject(GameObject kObject, Transform kParentTran)
    {
        GameObject a_kCopyObject = null;
        Transform a_kCopyTransform = null;

        a_kCopyObject = GameObject.Instantiate(kObject);
        a_kCopyTransform = a_kCopyObject.transform;
        a_kCopyTransform.SetParent(kParentTran);
        a_kCopyTransform.localScale = Vector3.one;
        a_kCopyTransform.localPosition = Vector3.zero;

        return a_kCopyTransform;
    }

    public void Close()
    {

    }
}
