/*
 * Debug cheat panel that registers six named buttons with the shared debug panel and maps each
 * button to a handler that takes an int option. Every handler ignores the option, returns 0, and
 * does nothing unless the scene manager reports the current map as an in-game map. The handlers
 * kill spawned NPCs or the local player, revive the local player, or push a hand-built buff
 * through the player's buff controller. The three buff handlers share the same setup sequence with
 * different effect, affect and duration values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleCheatObject : DebugObject
{
    public SimpleCheatObject(string p_Name)
        : base(p_Name)
    {
        // Adds this object to the debug panel singleton, then attaches one DebugObjectEvent per
        // cheat, pairing the label shown for it with its handler method.
        DebugPanel.instance.AddPanel(this);

        base.AddParambject(new DebugObjectEvent("All Kill", All_Kill));
        base.AddParambject(new DebugObjectEvent("Suicide", Suicide));
        base.AddParambject(new DebugObjectEvent("Resurrection", Resurrection));
        base.AddParambject(new DebugObjectEvent("Max Power", Max_Power));
        base.AddParambject(new DebugObjectEvent("Max Armor", Max_Armor));
        base.AddParambject(new DebugObjectEvent("Max Speed", Max_Speed));
    }

    /// <summary>
    /// Init and Update are empty overrides; the cheat work happens only in the handlers registered
    /// in the constructor.
    /// </summary>
    public override void Init()
    {

    }

    public override void Update()
    {

    }

    // 맵 몬스터 전체 제거
    public int All_Kill(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {
            // Only NPCs from the spawned-target list are touched. An NPC with no AI component, or
            // whose AI reports the zone-wall type, is skipped, so walls are left standing.
            List<CharacterBase> kList = NpcManager.instance.GetNpcTargetsBySpwaned();

            for (int i = 0; i < kList.Count; ++i)
            {
                if (kList[i].m_CharAi != null &&
                    kList[i].m_CharAi.GetNpcProp().Npc_Type != eNPC_TYPE.eZONEWALL_OBJ)
                {
                    // HP is zeroed before CheckDie is called with the normal death type, so the
                    // check runs against a depleted value.
                    kList[i].damageCalculationData.fCURRENT_HIT_POINT = 0.0;
                    kList[i].CheckDie(DIE_TYPE.eDIE_NORMAL);
                }
            }
        }

        return 0;
    }

    // 플레이어 강제 자살
    public int Suicide(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {
            // Looks up the local player's CharacterBase through the player info slot at
            // MYPLAYER_INDEX; the other player handlers repeat the same lookup.
            CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
            player.CameraAnimatorInit();
            // This subtracts rather than sets, so HP ends far below zero: a player at 5000 HP goes
            // to -95000 before CheckDie runs.
            player.damageCalculationData.fCURRENT_HIT_POINT -= 100000.0;
            player.CheckDie(DIE_TYPE.eDIE_NORMAL);
        }

        return 0;
    }

    // 즉시부활스킬 사용
    public int Resurrection(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {
            CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
            // Switches the current skill to the resurrection skill index stored in the player's
            // info and refills HP to max before the rebirth motion state is set, so the character
            // is at full HP when that motion begins.
            player.m_currSkillIndex = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].reserrectionSkillIdx;
            player.damageCalculationData.fCURRENT_HIT_POINT = player.damageCalculationData.fMAX_HIT_POINT;
            player.SetChangeMotionState(MOTION_STATE.MS_RE_BIRTH);
        }

        return 0;
    }

    // 공격력 강화 최대치 걸어줌.
    public int Max_Power(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {

            // Builds a one-off skill info for a level-1 buff whose first time entry is 60, with
            // one visual effect id and one affect code. It is also marked with the enraged trait,
            // which the armor and speed cheats do not set.
            SkillDataInfo.SkillInfo info = new SkillDataInfo.SkillInfo();

            info.buff_Type = eBuffType.eBUFF;
            info.buff_Time = new float[2] { 60.0f, 0.0f };
            info.buff_Lv = 1;
            info.buff_trait = eBuff_Trait.eENRAGED;

            info.Buff_Effect = new System.Collections.Generic.List<int>();
            info.Buff_Effect.Add(761);

            info.system_Affect_Code = new System.Collections.Generic.List<eAffectCode>();
            info.system_Affect_Value = new System.Collections.Generic.List<int>();
            // Affect codes and values are parallel lists: entry i of the value list belongs to
            // entry i of the code list, so both are added together. Here 10000 is passed as-is for
            // the attack ratio.
            info.system_Affect_Code.Add(eAffectCode.ATTACK_RATIO_UP);
            info.system_Affect_Value.Add(10000);

            // The icon fields reuse a warrior skill sprite from the skill icon atlas.
            info.strAtlasName = "SKILL_ICON_01_A";
            info.strSpriteName = "warrior_AS_1";


            CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
            if (player != null)
            {
                // The factory receives both the player and its own buff controller, and the buff
                // it builds is added back into that same controller.
                player.m_BuffController.AddBuff(BuffController.CreateBuffFactory(player, player.m_BuffController, info), false);
            }
        }

        return 0;
    }

    // 방어력 강화 최대치 걸어줌.
    public int Max_Armor(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {

            SkillDataInfo.SkillInfo info = new SkillDataInfo.SkillInfo();

            info.buff_Type = eBuffType.eBUFF;
            // Same setup as the attack cheat but with no buff trait, a different effect id, and
            // DEFENSE_RATIO_UP with value 2000.
            info.buff_Time = new float[2] { 60.0f, 0.0f };
            info.buff_Lv = 1;

            info.Buff_Effect = new System.Collections.Generic.List<int>();
            info.Buff_Effect.Add(757);

            info.system_Affect_Code = new System.Collections.Generic.List<eAffectCode>();
            info.system_Affect_Value = new System.Collections.Generic.List<int>();
            info.system_Affect_Code.Add(eAffectCode.DEFENSE_RATIO_UP);
            info.system_Affect_Value.Add(2000);

            info.strAtlasName = "SKILL_ICON_01_A";
            info.strSpriteName = "warrior_AS_1";


            CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
            if (player != null)
            {
                player.m_BuffController.AddBuff(BuffController.CreateBuffFactory(player, player.m_BuffController, info), false);
            }
        }

        return 0;
    }

    // 이동속도 강화 최대치 걸어줌.
    public int Max_Speed(int p_iOption)
    {
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {

            SkillDataInfo.SkillInfo info = new SkillDataInfo.SkillInfo();

            info.buff_Type = eBuffType.eBUFF;
            // The first time entry here is 10, and no Buff_Effect list is created, so that field
            // keeps whatever SkillInfo starts with. RUNSPEED_RATIO_UP gets 300, and the sprite
            // differs from the other two cheats.
            info.buff_Time = new float[2] { 10.0f, 0.0f };
            info.buff_Lv = 1;

            info.system_Affect_Code = new System.Collections.Generic.List<eAffectCode>();
            info.system_Affect_Value = new System.Collections.Generic.List<int>();
            info.system_Affect_Code.Add(eAffectCode.RUNSPEED_RATIO_UP);
            info.system_Affect_Value.Add(300);

            info.strAtlasName = "SKILL_ICON_01_A";
            info.strSpriteName = "warrior_AS_10";


            CharacterBase player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj.GetComponent<CharacterBase>();
            if (player != null)
            {
                player.m_BuffController.AddBuff(BuffController.CreateBuffFactory(player, player.m_BuffController, info), false);
            }
        }

        return 0;
    }
}
