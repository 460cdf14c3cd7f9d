/*
 * Builds the reward item code lists for one stage, one list per character class, from the
 * REWARD_STAGE_INFO table. The first construction loads the table and fills the shared
 * stage-to-row map in CDataManager, and later constructions reuse that map.
 */
using System.Collections.Generic;

//! 스테이지 보상 미리보기 (REWARD_STAGE_INFO: 스테이지 인덱스, 직업별 아이템 코드 목록)
public class RewardStageData
{
    public List<uint> Reward_Class1 { get; private set; }
    public List<uint> Reward_Class2 { get; private set; }

    public RewardStageData(int nStageIndex)
    {
        CExcelData_REWARD_STAGE_INFO t = CExcelData_REWARD_STAGE_INFO.instance;
        // The map is filled only while it is empty; a stage index appearing twice maps to its last
        // row.
        if (CDataManager.RewardStageCodeDic.Count == 0)
        {
            t.Create();
            t.MEMORYTEXT_Create();
            for (int i = 0; i < t.REWARD_STAGE_INFOBASE_nRecordCount; ++i)
                CDataManager.RewardStageCodeDic[t.REWARD_STAGE_INFOBASE_GetINDEX(i)] = i;
        }
        int row;
        bool found = CDataManager.RewardStageCodeDic.TryGetValue((uint)nStageIndex, out row);
        // An unknown stage gives two empty lists, never null.
        Reward_Class1 = Parse(found ? t.REWARD_STAGE_INFOBASE_GetREWARD_CLASS_1(row) : null);
        Reward_Class2 = Parse(found ? t.REWARD_STAGE_INFOBASE_GetREWARD_CLASS_2(row) : null);
    }

    static List<uint> Parse(string codes)
    {
        List<uint> output = new List<uint>();
        if (string.IsNullOrEmpty(codes)) return output;
        foreach (string s in codes.Split(','))
        {
            uint code;
            // For example, "101, 0,x,205" gives 101 and 205: blanks are trimmed, and zero and
            // non-numbers are dropped.
            if (uint.TryParse(s.Trim(), out code) && code != 0) output.Add(code);
        }
        return output;
    }
}
