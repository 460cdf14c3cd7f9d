/*
 * Shows one stage mission row: a caption with the star target and an icon and text for the reward.
 * Awake caches the icon sprite and the subject and reward labels, and Init then fills them from a
 * MissionData. A null MissionData leaves the row, and its stored mission and index, untouched.
 */
using UnityEngine;

public class UI_StageMission_Contents : MonoBehaviour {

	/// <summary>
	/// Mission and list index from the last non-null Init call.
	/// </summary>
	public MissionData m_Missiondata;
    public int m_nContentIndex;

    private UISprite m_SpIcon;
    private UILabel m_LbSubject;
    private UILabel m_LbReward;

    void Awake()
    {
        m_SpIcon = this.transform.Find("Sp_Icon").GetComponent<UISprite>();
        m_LbSubject = this.transform.Find("Lb_Subject").GetComponent<UILabel>();
        m_LbReward = this.transform.Find("Lb_Reward").GetComponent<UILabel>();
    }

    public void Init(MissionData mData, int nIdx)
    {
        if (mData != null)
        {
            m_Missiondata = mData;
            m_nContentIndex = nIdx;

            // A mission_Value of 30 gives the caption 별 30개 달성.
            m_LbSubject.text = string.Format("별 {0}개 달성", mData.mission_Value);
            mData.reward_Type = eMISSION_REWARD_TYPE.eGACHA;

            switch (mData.reward_Type)
            {
                case eMISSION_REWARD_TYPE.eGOLD:
                    // The plain currency types show reward_Value with a unit word; 500 on eGOLD
                    // reads 골드 500개.
                    m_LbReward.text = string.Format("골드 {0}개", mData.reward_Value);
                    
                    break;
                case eMISSION_REWARD_TYPE.eAP:
                    m_LbReward.text = string.Format("AP {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eCASH:
                    m_LbReward.text = string.Format("캐쉬 {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
                    m_LbReward.text = string.Format("우정포인트 {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eITEM:
                    uint i_Idx = 0;

                    // Warrior and wizard read their own reward index; archer and any other job
                    // keep 0, so GenerateItem is called with index 0.
                    switch (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType)
                    {
                        case eCharacter.eWarrior:
                            i_Idx = mData.reward_Index_Warrior;
                            break;
                        case eCharacter.eWizard:
                            i_Idx = mData.reward_Index_Magician;
                            break;
                        case eCharacter.eArcher:
                            break;                        
                    }

                    ItemData l_Items = ItemManager.instance.GenerateItem(i_Idx);
                    // If GenerateItem returns null, the icon and reward text keep their previous
                    // values.
                    if (l_Items != null)
                    {
                        m_SpIcon.atlas = ResourceManager.instance.GetAtlas(l_Items.AtlasName);
                        m_SpIcon.spriteName = l_Items.SpriteName;

                        m_LbReward.text = string.Format("{0}", l_Items.ItemNameId);
                    }

                    break;                
                case eMISSION_REWARD_TYPE.eGACHA:
                    int r_Idx = 0;
                    
                    // Same job split as the item case; jobs other than warrior and wizard read
                    // RandomBoxInfo entry 0 for the icon and name.
                    switch (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType)
                    {
                        case eCharacter.eWarrior:
                            r_Idx = (int)mData.reward_Index_Warrior;
                            break;
                        case eCharacter.eWizard:
                            r_Idx = (int)mData.reward_Index_Magician;
                            break;
                    }

                    m_SpIcon.atlas = ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[r_Idx].atlasName);
                    m_SpIcon.spriteName = CDataManager.m_RandomBoxInfo[r_Idx].spriteName;

                    m_LbReward.text = string.Format("{0}", CDataManager.m_RandomBoxInfo[r_Idx].name);

                    break;
            }
        }
    }
}
