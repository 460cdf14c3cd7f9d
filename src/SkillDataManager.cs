/*
 * Loads the skill, effect, animation, projectile, effect-size and skill-attribute tables, indexes
 * each by its ID column, and turns a skill code into a filled CAttackInfo on request. The instance
 * getter creates the manager and runs Initialize, so the lookup dictionaries exist before Load,
 * GetEffectResInfoByEffID, GetAnimationClipName or GetEffectSize read them. Load stores base
 * copies of cooldown, affect values, link rates and buff times beside the live ones.
 * UpgradeSkillFromAtt recomputes the live values from those bases for the attribute rows picked by
 * GetMySkillAttribute or GetAddplayerSkillAttribute, and InitSkillFromAtt copies the bases back.
 * The player's skill list arrives through SetMySkillInfo and feeds attribute selection and
 * per-stance slot sorting, while the targeting methods choose skill and action targets from lists
 * supplied by the character AI.
 */
using UnityEngine;
using System.Collections.Generic;
using static SkillDataInfo;
using System.Linq;

public class SkillDataManager : ObteVex.IxbeTra
{
    public const int CHAIN_INDEX = 0;
    public const int AVOID_ROLLING = 3;

    private static SkillDataManager m_Instance;
    /// <summary>
    /// Maps a SKILL_CODE value to its row index in the skill table. Every skill-table getter in
    /// Load takes that row index, not the code.
    /// </summary>
    public Dictionary<int, int> m_SkillCodeDic;
    /// <summary>
    /// Effect ID to row index in the effect list; GetEffectResInfoByEffID checks it before reading
    /// the row.
    /// </summary>
    public Dictionary<int, int> m_EffectCodeDic;
    /// <summary>
    /// Effect ID to row index in the effect-size table, keyed by uint to match the ID GetEffectSize
    /// receives.
    /// </summary>
    public Dictionary<uint, int> m_EffectSizeCodeDic;
    /// <summary>
    /// Keyed by the animation table's EFFECT_ID column, which is what the animation IDs in a skill
    /// row are matched against. Both Load and GetAnimationClipName index it directly, so an ID
    /// missing from the table throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> m_AnimCodeDic;
    /// <summary>
    /// Projectile ID to row index in the projectile list. Load indexes it directly for every
    /// nonzero projectile ID, so an ID absent from the table throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> m_ProjectTileCodeDic;
    public Dictionary<string, int> m_ProjectTileNameDic;

    public static SkillDataManager instance
    {
        get
        {
            // The cast to object tests the raw reference, which catches the first call. The second
            // test uses Unity's overloaded equality, which also reports a destroyed component as
            // null, so when MainManager exists a destroyed manager is rebuilt.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    // AddComponent only works on a Component type, so here the manager lives as a
                    // component on the object CreateManager returns, named after this type.
                    m_Instance = ObteVex.IxbeTra.CreateManager((typeof(SkillDataManager)).Name).AddComponent<SkillDataManager>();
                }
                else
                {
                    // Without MainManager the manager is built with new and is not attached to any
                    // scene object.
                    m_Instance = new SkillDataManager();
                }
                // Runs only after a new instance is made, so the tables load and the dictionaries
                // are rebuilt once per instance.
                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

	/// <summary>
	/// 스킬 ID를 key값으로 가지는 스킬 데이터 목록을 가져옵니다.
	/// </summary>
	public Dictionary<int, List<SkillAttributeData>> AttributeDatas { get; private set; }

	// 현재 AttrubuteDate는 에디터상 수정에 불편함으로 여러가지 속성을 가지도록 수정

	/// <summary>
	/// 현재 캐릭터(유저)의 스킬셋을 제공합니다.
	/// </summary>
	public Dictionary< int, blame_messages.SkillInfo > MySkills { get; private set; }
	/// <summary>
	/// Skill IDs in the order the server list gave them, filled alongside MySkills and skipping ID
	/// 0.
	/// </summary>
	public List< int > mySkillCodes { get; private set; }

    public override void Initialize()
    {
        // Each table is created and its in-memory text loaded before any loop below reads its
        // record count or columns. The dictionaries depend on that data being present.
        CExcelData_SKILL_DATA.instance.Create();
        CExcelData_SKILL_DATA.instance.MEMORYTEXT_Create();

        CExcelData_EFFECT_LIST.instance.Create();
        CExcelData_EFFECT_LIST.instance.MEMORYTEXT_Create();

        CExcelData_ANIMATION_LIST.instance.Create();
        CExcelData_ANIMATION_LIST.instance.MEMORYTEXT_Create();

        CExcelData_PROJECTILE_LIST.instance.Create();
        CExcelData_PROJECTILE_LIST.instance.MEMORYTEXT_Create();

        CExcelData_EFFECT_SIZE.instance.Create();
        CExcelData_EFFECT_SIZE.instance.MEMORYTEXT_Create();

        CExcelData_SKILL_ATTRIBUTE_DATA.instance.Create();
		CExcelData_SKILL_ATTRIBUTE_DATA.instance.MEMORYTEXT_Create();

        // Dictionary.Add throws ArgumentException when two rows share a code. The skill, effect,
        // animation, projectile and size tables therefore need unique IDs, or Initialize stops
        // part way.
        m_SkillCodeDic = new Dictionary<int, int>();
        for (int iSkillIdx = 0; iSkillIdx < CExcelData_SKILL_DATA.instance.SKILL_DATABASE_nRecordCount; ++iSkillIdx)
        {
            m_SkillCodeDic.Add((int)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CODE(iSkillIdx), iSkillIdx);
        }

        m_EffectCodeDic = new Dictionary<int, int>();
        for (int iEffectIdx = 0; iEffectIdx < CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_nRecordCount; ++iEffectIdx)
        {
            m_EffectCodeDic.Add(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(iEffectIdx), iEffectIdx);
        }

        m_AnimCodeDic = new Dictionary<int, int>();
        for (int iAnimIdx = 0; iAnimIdx < CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_nRecordCount; ++iAnimIdx)
        {
            m_AnimCodeDic.Add(CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetEFFECT_ID(iAnimIdx), iAnimIdx);
        }

        m_ProjectTileCodeDic = new Dictionary<int, int>();
        for (int iProjectIdx = 0; iProjectIdx < CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_nRecordCount; ++iProjectIdx)
        {
            m_ProjectTileCodeDic.Add(CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(iProjectIdx), iProjectIdx);
        }


		// Groups attribute rows by their skill code, keeping table order inside each list. A skill
		// with no attribute rows gets no key, and GetMySkillAttribute and
		// GetAddplayerSkillAttribute throw KeyNotFoundException for it.
		AttributeDatas = new Dictionary< int, List< SkillAttributeData > >();
		for( int i = 0; i < CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_nRecordCount; ++i )
		{
			SkillAttributeData _data = new SkillAttributeData( i );
			
			// The first row for a code creates the list, and later rows for the same code append
			// to it.
			if( AttributeDatas.ContainsKey( _data.SkillCode ) == true )
			{
				AttributeDatas[ _data.SkillCode ].Add( _data );
				continue;
			}

			AttributeDatas.Add( _data.SkillCode, new List< SkillAttributeData >() );
			AttributeDatas[ _data.SkillCode ].Add( _data );
		}

        m_EffectSizeCodeDic = new Dictionary<uint, int>();
        for (int iSizeIdx = 0; iSizeIdx < CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_nRecordCount; ++iSizeIdx)
        {
            m_EffectSizeCodeDic.Add(CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetEFFECT_ID(iSizeIdx), iSizeIdx);
        }
    }

    public override void Process()
    {
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// Builds a fresh CAttackInfo from one skill row. Scalar columns are copied or cast to their
    /// enums, text columns are split into lists, and effect, animation, projectile and icon IDs are
    /// resolved against the other tables. Each call returns a new object, so upgrades applied to
    /// one result do not touch another.
    /// </summary>
    public CAttackInfo Load(int nSkillCode)
    {
        // An unknown code returns null instead of throwing. Every read below goes through the row
        // index m_SkillCodeDic[nSkillCode].
        if (!m_SkillCodeDic.ContainsKey(nSkillCode))
            return null;
        
        CAttackInfo attackInfo = new CAttackInfo();
        attackInfo.skillinfo = new SkillInfo();

        List<List<string>> valuePairs = new List<List<string>>();
        string[] sliptData = null;

        attackInfo.skillinfo.skill_Code = (int)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CODE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.nextSkill_index = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetNEXT_SKILL(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_Name = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_NAME(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_History = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_Affect = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_AFFECT(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.class_Type = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCLASS_TYPE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_lv = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_LV(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.req_Use_State = (eRequireUseState)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetREQUIRE_USE_STATE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_Type = (eSkillActiveType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_TYPE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.casting_Type = (eCastingType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCASTING_TYPE(m_SkillCodeDic[nSkillCode]);

        attackInfo.skillinfo.target_State = (eTargetState)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_STATE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.target_Type = (eTargetType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_TYPE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.target_ConditionValue = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_CONDITION_VALUE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.action_Type = (eSkillActionType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetACTION_TYPE(m_SkillCodeDic[nSkillCode]);
      
        // The casting-time cell holds two comma-separated parts: a float time and an int count, so
        // "1.5,3" gives 1.5 and 3. Fewer than two parts throws IndexOutOfRangeException, and a
        // non-numeric part throws FormatException.
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCASTING_TIME(m_SkillCodeDic[nSkillCode]), ",");
        attackInfo.skillinfo.casting_Time = float.Parse(sliptData[0]);
        attackInfo.skillinfo.casting_Time_Count = int.Parse(sliptData[1]);

        attackInfo.skillinfo.skill_Cancel = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CANCEL(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.hit_Cancel = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetHIT_CANCEL(m_SkillCodeDic[nSkillCode]);

        // A comma-separated list of hit animation IDs, kept as ints in order. This list and the
        // similar ones below throw FormatException on any non-integer part.
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetHIT_ANI(m_SkillCodeDic[nSkillCode]), ",");
        
        attackInfo.skillinfo.hit_Ani = new List<int>();

        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.hit_Ani.Add(int.Parse(sliptData[i]));
        }


        attackInfo.skillinfo.coolTime = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCOOL_TIME(m_SkillCodeDic[nSkillCode]);
        // Snapshots the table cooldown as an int base. UpgradeSkillFromAtt and InitSkillFromAtt
        // always compute from this base, so repeated upgrades never compound.
        attackInfo.skillinfo.default_coolTime = (int)attackInfo.skillinfo.coolTime;
        // Starts the cooldown tracker at zero for the new object.
        attackInfo.skillinfo.fCheckCoolTime = 0;

        attackInfo.skillinfo.direction = (eDirTypeSelect)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetDIRECTION(m_SkillCodeDic[nSkillCode]);
        
        attackInfo.skillinfo.area_Size = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetAREA_SIZE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.area_Angle = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetAREA_ANGLE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.skill_Dist = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_DISTANCE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.dist_Range = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetDISTANCE_RANGE(m_SkillCodeDic[nSkillCode]);

        attackInfo.skillinfo.system_Affect_Code = new List<eAffectCode>();
        attackInfo.skillinfo.system_Affect_Value = new List<int>();
        attackInfo.skillinfo.default_system_Affect_Value = new List<int>();
        // Each entry of the system-affect cell is an affect-name,value pair separated by '|'.
        // After the backtick pass, text such as STUNNED_N,3|DOWN_N,1 becomes two pairs.
        valuePairs = GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSYSTEM_AFFECT(m_SkillCodeDic[nSkillCode]));
        for (int i = 0; i < valuePairs.Count; i++)
        {            
            // The name gets an "e" prefix and is parsed as an eAffectCode member name, so
            // STUNNED_N becomes eSTUNNED_N. A name with no matching member throws
            // ArgumentException, and the value passes through a byte cast before it is stored.
            attackInfo.skillinfo.system_Affect_Code.Add((eAffectCode)(byte)System.Enum.Parse(typeof(eAffectCode), "e" + valuePairs[i][0]));
            attackInfo.skillinfo.system_Affect_Value.Add(int.Parse(valuePairs[i][1]));
            // The default list keeps the table value so ratio upgrades can be recomputed from it.
            // The live and default lists stay the same length and order as system_Affect_Code.
            attackInfo.skillinfo.default_system_Affect_Value.Add(int.Parse(valuePairs[i][1]));
        }
        valuePairs.Clear();

        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSTOP_TIME(m_SkillCodeDic[nSkillCode]), ",");
        attackInfo.skillinfo.Stop_time = new List<float>();
        for (int i = 0; i < sliptData.Length; ++i )
        {
            attackInfo.skillinfo.Stop_time.Add(float.Parse(sliptData[i]));            
        }

        attackInfo.skillinfo.link_Skill_Code = new List<int>();
        attackInfo.skillinfo.link_Skill_Rate = new List<int>();
        attackInfo.skillinfo.default_link_Skill_Rate = new List<int>();
        // Link-skill pairs are skill-code,rate. Rates get a default copy because
        // eLINK_SKILL_RATE_ADD upgrades rescale them.
        valuePairs = GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetLINK_SKILL(m_SkillCodeDic[nSkillCode]));
        for (int i = 0; i < valuePairs.Count; i++)
        {
            attackInfo.skillinfo.link_Skill_Code.Add(int.Parse(valuePairs[i][0]));
            attackInfo.skillinfo.link_Skill_Rate.Add(int.Parse(valuePairs[i][1]));
            attackInfo.skillinfo.default_link_Skill_Rate.Add(int.Parse(valuePairs[i][1]));
        }
        valuePairs.Clear();

        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCHAIN_CONDITION(m_SkillCodeDic[nSkillCode]), ",");
        attackInfo.skillinfo.chain_Condition = new List<int>();
        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.chain_Condition.Add(int.Parse(sliptData[i]));
        }

        attackInfo.skillinfo.chain_Affect_Code = new List<int>();
        attackInfo.skillinfo.chain_Affect_Rate = new List<int>();
        // Chain-affect pairs are code,rate with no default copy, and no upgrade case in this class
        // changes them.
        valuePairs = GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCHAIN_AFFCTE(m_SkillCodeDic[nSkillCode]));
        for (int i = 0; i < valuePairs.Count; i++)
        {
            attackInfo.skillinfo.chain_Affect_Code.Add(int.Parse(valuePairs[i][0]));
            attackInfo.skillinfo.chain_Affect_Rate.Add(int.Parse(valuePairs[i][1]));
        }
        valuePairs.Clear();

        attackInfo.skillinfo.buff_Type = (eBuffType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TYPE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_trait = (eBuff_Trait)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TRAIT(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Group = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_GROUP(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Lv = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_LV(m_SkillCodeDic[nSkillCode]);

        // Buff times are parsed into an array, with a same-length default copy. Upgrades only read
        // and write index 0, so an empty cell leaves a zero-length array that the eBUFF_TIME_RATIO
        // case would index out of range.
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TIME(m_SkillCodeDic[nSkillCode]), ",");
        attackInfo.skillinfo.buff_Time = new float[sliptData.Length];
        attackInfo.skillinfo.default_buff_Time = new float[sliptData.Length];
        for (int i = 0; i < sliptData.Length; i++)
        {
            attackInfo.skillinfo.buff_Time[i] = float.Parse(sliptData[i]);
            attackInfo.skillinfo.default_buff_Time[i] = attackInfo.skillinfo.buff_Time[i];
        }

        attackInfo.skillinfo.buff_Dead = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_DEAD(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_LogOut = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_LOGOUT(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Stage_Out = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_STAGE_OUT(m_SkillCodeDic[nSkillCode]);

        attackInfo.skillinfo.buff_Hit_Cancel = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_HIT_CANCEL(m_SkillCodeDic[nSkillCode]);
		
        attackInfo.skillinfo.buff_Atk_Control = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_ATT_CONTROL(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Move_Control = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_MOVE_CONTROL(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Item_Control = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_ITEM_CONTROL(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.buff_Skill_Control = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_SKILL_CONTROL(m_SkillCodeDic[nSkillCode]);

        attackInfo.skillinfo.skill_Icon = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(m_SkillCodeDic[nSkillCode]);
        
        attackInfo.skillinfo.skill_Animation = new List<int>();
        sliptData = GetDataValue(
            CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ANIMATION(m_SkillCodeDic[nSkillCode])
            , ","
        );

        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.skill_Animation.Add(int.Parse(sliptData[i]));
        }

        attackInfo.skillinfo.skill_Sound = new List<int>();
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_SOUND(m_SkillCodeDic[nSkillCode]), ",");
        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.skill_Sound.Add(int.Parse(sliptData[i]));
        }

        attackInfo.skillinfo.skill_Effect = new List<int>();
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_EFFECT(m_SkillCodeDic[nSkillCode]), ",");
        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.skill_Effect.Add(int.Parse(sliptData[i]));
        }

		attackInfo.skillinfo.skill_Hit_Effect = new List<int>();
		sliptData = GetDataValue( CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HIT_EFFECT( m_SkillCodeDic[ nSkillCode ] ), "," );
		for( int i = 0; i < sliptData.Length; ++i )
		{
			attackInfo.skillinfo.skill_Hit_Effect.Add( int.Parse( sliptData[ i ] ) );
		}

        attackInfo.skillinfo.Buff_Effect = new List<int>();
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_EFFECT(m_SkillCodeDic[nSkillCode]), ",");
        for (int i = 0; i < sliptData.Length; i++)
        {
            attackInfo.skillinfo.Buff_Effect.Add(int.Parse(sliptData[i]));
        }

        attackInfo.skillinfo.projectile_Speed = new List<float>();
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetPROJECTILE_SPEED(m_SkillCodeDic[nSkillCode]), ",");
        for (int i = 0; i < sliptData.Length; ++i )
        {
            // Table speeds are divided by 1000 as they load, so a cell value of 15000 becomes 15.
            attackInfo.skillinfo.projectile_Speed.Add(float.Parse(sliptData[i]) / 1000);
        }

        attackInfo.skillinfo.projectile_Effect = new List<int>();
        sliptData = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetPROJECTILE_EFFECT(m_SkillCodeDic[nSkillCode]), ",");
        for (int i = 0; i < sliptData.Length; ++i )
        {            
            attackInfo.skillinfo.projectile_Effect.Add(int.Parse(sliptData[i]));
        }

        attackInfo.skillinfo.target_Chase = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_CHASE(m_SkillCodeDic[nSkillCode]);
        attackInfo.skillinfo.Guide_Effect = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetGUIDE_EFFECT(m_SkillCodeDic[nSkillCode]);

        /////////////////////////~ 이펙트 정보 추가 ~//////////////////////////////////
        attackInfo.skillinfo.effBodyInfo = new List<EffectResInfo>();
        // Resolves each nonzero body-effect ID to its resource info, and zero entries are skipped.
        // An ID missing from the effect list makes GetEffectResInfoByEffID return null, and that
        // null is still added.
        for (int i = 0; i < attackInfo.skillinfo.skill_Effect.Count; ++i)
        {
            int iEffectIdx = attackInfo.skillinfo.skill_Effect[i];
            if (iEffectIdx != 0)
            {
                attackInfo.skillinfo.effBodyInfo.Add(GetEffectResInfoByEffID(iEffectIdx));
            }
        }

        attackInfo.skillinfo.effBuffInfo = new List<EffectResInfo>();
        for (int i = 0; i < attackInfo.skillinfo.Buff_Effect.Count; ++i)
        {
            int iEffectIdx = attackInfo.skillinfo.Buff_Effect[i];
            if (iEffectIdx != 0)
            {
                attackInfo.skillinfo.effBuffInfo.Add(GetEffectResInfoByEffID(iEffectIdx));
            }
        }

        attackInfo.skillinfo.effHitInfo = new List<EffectResInfo>();
        for (int i = 0; i < attackInfo.skillinfo.skill_Hit_Effect.Count; ++i)
        {
            int iEffectIdx = attackInfo.skillinfo.skill_Hit_Effect[i];
            if (iEffectIdx != 0)
            {
                attackInfo.skillinfo.effHitInfo.Add(GetEffectResInfoByEffID(iEffectIdx));
            }
        }

        // Builds effect info for projectiles straight from the projectile table rather than the
        // effect list. It reads the projectile name and target position from the projectile row
        // for each nonzero ID.
        attackInfo.skillinfo.effProjectTileInfo = new List<EffectResInfo>();
        for (int i = 0; i < attackInfo.skillinfo.projectile_Effect.Count; ++i)
        {
            int projectileID = attackInfo.skillinfo.projectile_Effect[i];
            if (projectileID != 0)
            {
                attackInfo.skillinfo.effProjectTileInfo.Add(new EffectResInfo(
                    CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(m_ProjectTileCodeDic[projectileID]),
                    CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_INFO(m_ProjectTileCodeDic[projectileID]),
                    1,
                    UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_TARGET_POSITION(m_ProjectTileCodeDic[projectileID])),
                    CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_ORPHAN(m_ProjectTileCodeDic[projectileID]),
                    1
                ));
                // Count - 1 addresses the entry just added, which is then flagged as a projectile
                // and given the table scale as its radius.
                attackInfo.skillinfo.effProjectTileInfo[attackInfo.skillinfo.effProjectTileInfo.Count - 1].bProjectile = true;
                attackInfo.skillinfo.effProjectTileInfo[attackInfo.skillinfo.effProjectTileInfo.Count - 1].fEffectRadius = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_SCALE(m_ProjectTileCodeDic[projectileID]);
            }
        }

        // The guide effect is resolved only for a nonzero ID; with 0, effGuideInfo is left as the
        // new SkillInfo holds it.
        int guideEffectIdx = attackInfo.skillinfo.Guide_Effect;
        if (guideEffectIdx != 0)
        {
            attackInfo.skillinfo.effGuideInfo = GetEffectResInfoByEffID(guideEffectIdx);
        }

        // Animation IDs resolve through m_AnimCodeDic. A nonzero ID absent from the animation
        // table throws instead of being skipped.
        attackInfo.skillinfo.aniResInfo = new List<AnimationResInfo>();
        for (int i = 0; i < attackInfo.skillinfo.skill_Animation.Count; ++i)
        {
            int iAniIdx = attackInfo.skillinfo.skill_Animation[i];
            if(iAniIdx != 0)
            {
                attackInfo.skillinfo.aniResInfo.Add(new AnimationResInfo(
                    CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetEFFECT_ID(m_AnimCodeDic[iAniIdx]),
                    CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetANIMATION_NAME(m_AnimCodeDic[iAniIdx]),
                    CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetLOOP_TYPE(m_AnimCodeDic[iAniIdx])
                ));
            }
        }

        // Skips zero IDs in the same order as effProjectTileInfo, so entry i of both lists comes
        // from the same projectile row.
        attackInfo.skillinfo.projectTileInfo = new List<ProjectTileInfo>();
        for (int i = 0; i < attackInfo.skillinfo.projectile_Effect.Count; ++i)
        {
            if (attackInfo.skillinfo.projectile_Effect[i] != 0)
            {
                ProjectTileInfo Info = new ProjectTileInfo();
                Info.id = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.infoName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_INFO(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.bLoop = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_LOOP(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.endName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_END(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.effOrphan = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_ORPHAN(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.effTarget_position = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_TARGET_POSITION(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]));
                Info.effScale = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_SCALE(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.scriptName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_SCRIPT(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.DestroyTime = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_DESTROY_TIME(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);
                Info.eType = (ePROJECTILE_TYPE)CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_TYPE(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]);

                // The additive-skill and option columns are split into int and float arrays only
                // when the text is non-empty. Otherwise those fields keep whatever ProjectTileInfo
                // starts with.
                string strTemp = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ADDITIVESKILL(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]));
                if (!string.IsNullOrEmpty(strTemp))
                    Info.AdditiveSkill = UtilManager.instance.SplitIntArr(",", strTemp);

                strTemp = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_OPTION(m_ProjectTileCodeDic[attackInfo.skillinfo.projectile_Effect[i]]));
                if(!string.IsNullOrEmpty(strTemp))
                Info.Options = UtilManager.instance.SplitFloatArr(",", strTemp);

                attackInfo.skillinfo.projectTileInfo.Add(Info);
            }
        }

        // Icon ID 0 means no icon. Any other ID must be in CDataManager's icon index, which maps
        // it to an ICON_LIST row giving the atlas and sprite names.
        int _iSkillIconID = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(m_SkillCodeDic[nSkillCode]);
        if (_iSkillIconID != 0)
        {
            int iConIdx = CDataManager.dyIconListSequenceIndex[(uint)_iSkillIconID];
            attackInfo.skillinfo.strAtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(iConIdx);
            attackInfo.skillinfo.strSpriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(iConIdx);
        }

        // The skill group comes from the enchant data keyed by the skill code, and is set only
        // when that data has the code.
        if (CDataManager.dyPresentSkillEnchantData.ContainsKey(nSkillCode))
        {
            attackInfo.skillinfo.nSkillGroup = CDataManager.dyPresentSkillEnchantData[nSkillCode].usSkillGroup;
        }

        attackInfo.skillinfo.AttackPush = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetATTACK_PUSH(m_SkillCodeDic[nSkillCode]);

        attackInfo.skillinfo.AddClassBuff = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetADD_CLASS_BUFF(m_SkillCodeDic[nSkillCode]);
        return attackInfo;
    }

    /// <summary>
    /// Applies attribute rows to a loaded skill. Each row's affect code picks which live value is
    /// recomputed from its stored default, so applying the same list twice gives the same result as
    /// once. When two rows share a code, the later row's value wins.
    /// </summary>
    public void UpgradeSkillFromAtt(CAttackInfo p_SkillInfo, List<SkillAttributeData> p_SkillAtt)
    {
        if (p_SkillAtt == null)
            return;
        
        for (int i = 0; i < p_SkillAtt.Count ; ++i)
        {
            // Rows with a negative AttributeLevel are ignored, both here and in InitSkillFromAtt.
            if (p_SkillAtt[i].AttributeLevel < 0)
                continue;

            // The attribute's affect ID passes through a byte cast before it is matched against
            // eAffectCode cases. A code with no case leaves the skill unchanged.
            eAffectCode addCode = (eAffectCode)(byte)p_SkillAtt[i].AddAffectId;
            int iAddVal = (int)p_SkillAtt[i].AffectValue;

            switch (addCode)
            {
                case (eAffectCode.eCOOL_TIME_RATIO):   {
                    // Cooldown is reduced by a percentage of the base. With a default of 1000 and
                    // a value of 15, 1000 * 0.15 = 150, giving a cooldown of 850.
                    float curADDCoolTime = p_SkillInfo.skillinfo.default_coolTime;
                    curADDCoolTime *= iAddVal / 100f;
                    p_SkillInfo.skillinfo.coolTime = (int)(p_SkillInfo.skillinfo.default_coolTime - (int)curADDCoolTime);
                    break;
                }
                // Raises only the system-affect entries whose code equals this attribute's code.
                // With a default of 200 and a value of 25, the entry becomes 200 + 50 = 250, with
                // the fraction truncated.
                case (eAffectCode.eAREA_SIZE_RATIO): { 
                    for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                    {
                        if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                        {
                            float curADDAffect = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            curADDAffect *= iAddVal / 100f;
                            p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j] + (int)curADDAffect;
                        }
                    }
                    break;
                }
                // Only the first buff time changes. With a default of 10 and a value of 50, it
                // becomes 15.
                case (eAffectCode.eBUFF_TIME_RATIO): { 
                    float curADDValue = p_SkillInfo.skillinfo.default_buff_Time[0];
                    curADDValue *= iAddVal / 100f;
                    p_SkillInfo.skillinfo.buff_Time[0] = (p_SkillInfo.skillinfo.default_buff_Time[0] + curADDValue);

                    break;
                }
                case (eAffectCode.eBUFF_POWER_UP_RATIO): { 
                    for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                    {
                        if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                        {
                            float curADDAffect = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            curADDAffect *= iAddVal / 100f;
                            p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j] + (int)curADDAffect;
                        }
                    }
                    break;
                }
                // Every link rate is scaled, regardless of which linked skill it belongs to. With
                // a default rate of 30 and a value of 10, it becomes 33.
                case (eAffectCode.eLINK_SKILL_RATE_ADD): { 
                    for (int j = 0; j < p_SkillInfo.skillinfo.link_Skill_Rate.Count; ++j)
                    {
                        float curADDAffect = p_SkillInfo.skillinfo.default_link_Skill_Rate[j];
                        curADDAffect *= iAddVal / 100f;
                        p_SkillInfo.skillinfo.link_Skill_Rate[j] = p_SkillInfo.skillinfo.default_link_Skill_Rate[j] + (int)curADDAffect;
                    }
                    break;
                }
                // Changes the player's own attack info for the first linked skill, not
                // p_SkillInfo, and adds the value as a flat amount rather than a percentage. If
                // the player has no attack info for that skill, the method returns, so later rows
                // in the list are not applied. An empty link list throws
                // ArgumentOutOfRangeException.
                case (eAffectCode.eHP_RECOVERY_RATIO): {
                    CAttackInfo myskillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                    if (myskillInfo == null)
                        return;

                    for (int j = 0; j < myskillInfo.skillinfo.system_Affect_Value.Count; ++j)
                    {
                        if (myskillInfo.skillinfo.system_Affect_Code[j] == addCode)
                        {
                            myskillInfo.skillinfo.system_Affect_Value[j] = myskillInfo.skillinfo.default_system_Affect_Value[j] + iAddVal;
                        }
                    }
                    break;
                }
                // Works like the HP recovery case but matches the drain code. It also edits the
                // first linked skill's player copy and returns early when that copy is missing.
                case (eAffectCode.eHP_DRAIN_RATIO): {
                    CAttackInfo myskillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                    if (myskillInfo == null)
                        return;

                    for (int j = 0; j < myskillInfo.skillinfo.system_Affect_Value.Count; ++j)
                    {
                        if (myskillInfo.skillinfo.system_Affect_Code[j] == addCode)
                        {
                            myskillInfo.skillinfo.system_Affect_Value[j] = myskillInfo.skillinfo.default_system_Affect_Value[j] + iAddVal;
                        }
                    }
                    break;
                }
                //공격력
                case (eAffectCode.ePHYSICAL_DAMAGE_RATIO): { 
                    for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                    {
                        if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                        {
                            float curADDAffect = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            curADDAffect *= iAddVal / 100f;
                            p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j] + (int)curADDAffect;
                        }
                    }
                    break;
                }
            }
        }
    }

    // 스킬 업그레이드 초기화
    public void InitSkillFromAtt(CAttackInfo p_SkillInfo, List<SkillAttributeData> p_SkillAtt)
    {
        // Undoes UpgradeSkillFromAtt by copying defaults back into the same fields each row's code
        // selects. It must get the same attribute list that was applied, because codes missing
        // from the list are not restored. The affect value is not used in any case here.
        if (p_SkillAtt == null)
            return;

        for (int i = 0; i < p_SkillAtt.Count; ++i)
        {
            if (p_SkillAtt[i].AttributeLevel < 0)
                continue;

            eAffectCode addCode = (eAffectCode)(byte)p_SkillAtt[i].AddAffectId;
            int iAddVal = (int)p_SkillAtt[i].AffectValue;

            switch (addCode)
            {
                case (eAffectCode.eCOOL_TIME_RATIO):
                    {
                        // Restores the table cooldown saved when the skill was loaded.
                        p_SkillInfo.skillinfo.coolTime = (int)(p_SkillInfo.skillinfo.default_coolTime);
                        break;
                    }
                case (eAffectCode.eAREA_SIZE_RATIO):
                    {
                        for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                        {
                            if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                            {
                                p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            }
                        }
                        break;
                    }
                case (eAffectCode.eBUFF_TIME_RATIO):
                    {
                        // Only index 0 is restored, matching the only index the upgrade writes.
                        p_SkillInfo.skillinfo.buff_Time[0] = (p_SkillInfo.skillinfo.default_buff_Time[0]);
                        break;
                    }
                case (eAffectCode.eBUFF_POWER_UP_RATIO):
                    {
                        for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                        {
                            if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                            {
                                p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            }
                        }
                        break;
                    }
                case (eAffectCode.eLINK_SKILL_RATE_ADD):
                    {
                        for (int j = 0; j < p_SkillInfo.skillinfo.link_Skill_Rate.Count; ++j)
                        {
                            // All link rates go back to their defaults, just as the upgrade scaled
                            // all of them.
                            p_SkillInfo.skillinfo.link_Skill_Rate[j] = p_SkillInfo.skillinfo.default_link_Skill_Rate[j];
                        }
                        break;
                    }
                case (eAffectCode.eHP_RECOVERY_RATIO):
                    {
                        // Resets the player's copy of the first linked skill, and returns early
                        // with the same effect on later rows as in the upgrade path.
                        CAttackInfo myskillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                        if (myskillInfo == null)
                            return;

                        for (int j = 0; j < myskillInfo.skillinfo.system_Affect_Value.Count; ++j)
                        {
                            if (myskillInfo.skillinfo.system_Affect_Code[j] == addCode)
                            {
                                myskillInfo.skillinfo.system_Affect_Value[j] = myskillInfo.skillinfo.default_system_Affect_Value[j];
                            }
                        }
                        break;
                    }
                case (eAffectCode.eHP_DRAIN_RATIO):
                    {
                        CAttackInfo myskillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                        if (myskillInfo == null)
                            return;

                        for (int j = 0; j < myskillInfo.skillinfo.system_Affect_Value.Count; ++j)
                        {
                            if (myskillInfo.skillinfo.system_Affect_Code[j] == addCode)
                            {
                                myskillInfo.skillinfo.system_Affect_Value[j] = myskillInfo.skillinfo.default_system_Affect_Value[j];
                            }
                        }
                        break;
                    }
                case (eAffectCode.ePHYSICAL_DAMAGE_RATIO):
                    {
                        for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; ++j)
                        {
                            if (p_SkillInfo.skillinfo.system_Affect_Code[j] == addCode)
                            {
                                p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Builds resource info from one effect-list row and returns null for an unknown ID. Callers in
    /// Load skip ID 0 before calling, but a missing nonzero ID still comes back as null.
    /// </summary>
    public EffectResInfo GetEffectResInfoByEffID(int refID)
    {
        if (m_EffectCodeDic.ContainsKey(refID))
        {
            int iEffectIdx = m_EffectCodeDic[refID];
            return new EffectResInfo(
                CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(iEffectIdx),
                CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(iEffectIdx),
                CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_KEY_ID(iEffectIdx),
                UtilManager.instance.SplitString("`", CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_TARGET_POSITION(iEffectIdx)),
                CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ORPHAN(iEffectIdx),
                1
            );
        }
        return null;
    }

    /// <summary>
    /// Maps an affect code to the hit reaction it causes. Any code not listed here, including every
    /// damage or buff code, falls back to ePHYGICAL_DAMAGE.
    /// </summary>
    public eREACTION_TYPE GetReactionType(eAffectCode p_Code)
    {
        switch (p_Code)
        {
            case (eAffectCode.eSTUNNED_N):
                return eREACTION_TYPE.eSTUNNED;
            case (eAffectCode.eKNOCK_BACK_N):
                return eREACTION_TYPE.eKNOCKBACK;
            case (eAffectCode.eKNOCKBACK_INT):
                return eREACTION_TYPE.eKNOCKBACK_INT;
            case (eAffectCode.eKNOCKBACK_INT_2):
                return eREACTION_TYPE.eKNOCKBACK_INT_2;
            case (eAffectCode.eDOWN_N):
                return eREACTION_TYPE.eKNOCKDOWN;
            case (eAffectCode.eAIRBORNE_N):
                return eREACTION_TYPE.eAIRBONE;
            case (eAffectCode.ePULLING_N):
                return eREACTION_TYPE.ePULLING;
            case (eAffectCode.ePUSHING):
                return eREACTION_TYPE.ePUSHING;
            case (eAffectCode.eSCREW):
                return eREACTION_TYPE.eSCREW;
            case (eAffectCode.eGUARDBREAK):
                return eREACTION_TYPE.eGUARDBREAK;
            case (eAffectCode.eSTANDUP):
                return eREACTION_TYPE.eSTANDUP;
            case (eAffectCode.ePANIC_N):
                return eREACTION_TYPE.ePANIC;
            case (eAffectCode.eFROZEN_N):
                return eREACTION_TYPE.eFROZEN;
            default:
                return eREACTION_TYPE.ePHYGICAL_DAMAGE;
        }
    }

    /// <summary>
    /// Looks the animation ID up by the table's EFFECT_ID column. An unknown ID throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetAnimationClipName(int p_iAnimationIndex)
    {
        return CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetANIMATION_NAME(m_AnimCodeDic[p_iAnimationIndex]);
    }

    /// <summary>
    /// Exposes the same dictionary as m_SkillCodeDic. Assigning it replaces the lookup that Load
    /// uses for every later call.
    /// </summary>
    public Dictionary<int, int> skillCodeDic
    {
        get { return m_SkillCodeDic; }
        set { m_SkillCodeDic = value; }
    }

    /// <summary>
    /// Replaces both collections with new ones built from the server list, skipping entries whose
    /// ID is 0. A repeated nonzero ID throws ArgumentException from Dictionary.Add.
    /// </summary>
    public void SetMySkillInfo( List< blame_messages.SkillInfo > skillInfos )
	{
		MySkills = new Dictionary< int, blame_messages.SkillInfo >();
		mySkillCodes = new List< int >();

		for( int i = 0; i < skillInfos.Count; ++i )
		{
			if( skillInfos[ i ].id != 0 )
			{
				MySkills.Add( (int)skillInfos[ i ].id, skillInfos[ i ] );
				mySkillCodes.Add( (int)skillInfos[ i ].id );
			}
		}
    }

    /// <summary>
    /// Empties the existing collections in place and refills them with the same rules as
    /// SetMySkillInfo. When those collections are still null, the Add calls throw
    /// NullReferenceException, so SetMySkillInfo has to run first.
    /// </summary>
    public void ErrorBeforeSetSkill( List<blame_messages.SkillInfo> skillInfos)
    {
        if (MySkills != null)
        {
            MySkills.Clear();
        }

        if (mySkillCodes != null)
        {
            mySkillCodes.Clear();
        }

        for (int i = 0; i < skillInfos.Count; ++i)
        {
            if (skillInfos[i].id != 0)
            {
                MySkills.Add((int)skillInfos[i].id, skillInfos[i]);
                mySkillCodes.Add((int)skillInfos[i].id);
            }   
        }
    }

    /// <summary>
    /// Selects the attribute rows active for a skill held in the raid manager's non-sync PvP skill
    /// set instead of MySkills. The matching rule is the same as in GetMySkillAttribute.
    /// </summary>
    public List< SkillAttributeData > GetAddplayerSkillAttribute( int nSkillCode )
    {
        List< SkillAttributeData > attributeList = new List< SkillAttributeData >();
        // Both this dictionary and AttributeDatas are indexed without checks. A skill code missing
        // from either throws KeyNotFoundException.
        Dictionary< int, blame_messages.SkillInfo > mySkillList = RaidManager.instance.m_NonSyncPvpPlayerSkills;

        for (int i = 0; i < AttributeDatas[nSkillCode].Count; i++)
        {
            // AttributePos 1 to 4 reads the skill's first, second, third or fourth chosen level. A
            // row is kept when that level equals the row's AttributeLevel. For example, if second
            // is 2, only position-2 rows at level 2 are kept; rows at any other position are never
            // selected.
            if (AttributeDatas[nSkillCode][i].AttributePos == 1)
            {
                if (mySkillList[nSkillCode].first == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 2)
            {
                if (mySkillList[nSkillCode].second == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 3)
            {
                if (mySkillList[nSkillCode].third == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 4)
            {
                if (mySkillList[nSkillCode].fourth == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
        }

        return attributeList;
    }

    /// <summary>
    /// Selects the attribute rows matching the levels the player chose in MySkills, position by
    /// position. The result is meant for UpgradeSkillFromAtt and InitSkillFromAtt. MySkills must
    /// already be set, and the skill must be present in both it and AttributeDatas.
    /// </summary>
    public List<SkillAttributeData> GetMySkillAttribute( int nSkillCode )
    {
        List< SkillAttributeData > attributeList = new List< SkillAttributeData >();

        for (int i = 0; i < AttributeDatas[nSkillCode].Count; i++)
        {
            if (AttributeDatas[nSkillCode][i].AttributePos == 1)
            {
                if (MySkills[nSkillCode].first == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 2)
            {
                if (MySkills[nSkillCode].second == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 3)
            {
                if (MySkills[nSkillCode].third == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 4)
            {
                if (MySkills[nSkillCode].fourth == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeList.Add(AttributeDatas[nSkillCode][i]);
                }
            }
        }

        return attributeList;
    }



    /// <summary>
    /// Collects the player's skills for one stance into a dictionary keyed by slot number. Skills
    /// of other stances are left out.
    /// </summary>
    public Dictionary<long, blame_messages.SkillInfo> SortSkillBySlot( PlayerStanceInfo stanceInfo  )
    {
        Dictionary< long, blame_messages.SkillInfo > slotSkillInfos = new Dictionary<long, blame_messages.SkillInfo>();

        var iter = MySkills.GetEnumerator();

        while (iter.MoveNext())
        {
            blame_messages.SkillInfo _info = iter.Current.Value;

            if (_info.stance == stanceInfo.m_nStanceType)   
            {
                // Two skills in the same stance with the same slot_no make Add throw
                // ArgumentException.
                slotSkillInfos.Add(_info.slot_no, _info);
            }
        }

        return slotSkillInfos;
    }

    /// <summary>
    /// Returns the size column chosen by p_iSize for an effect, starting from 1. An effect missing
    /// from the size table, or a p_iSize outside the switch, returns 1.
    /// </summary>
    public float GetEffectSize(uint p_iEffectID, uint p_iSize)
    {
        float _fEffectSize = 1;

        if (m_EffectSizeCodeDic.ContainsKey(p_iEffectID))
        {
            switch (p_iSize)
            {
                case 0:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_1(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
                case 1:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_2(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
                case 2:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_3(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
                case 3:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_4(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
                case 4:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_5(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
                case 5:
                    _fEffectSize = CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_5(m_EffectSizeCodeDic[p_iEffectID]);
                    break;
            }
        }
        

        return _fEffectSize;
    }

    /// <summary>
    /// Copies the stance's sorted skill IDs into the local player's current slots. Slot numbers 1
    /// to 4 go to array positions 0 to 3.
    /// </summary>
    public void SetSortCurrentSkillSlot( PlayerStanceInfo StanceInfo )
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        Dictionary< long, blame_messages.SkillInfo > slotSkillInfos = SortSkillBySlot(StanceInfo);
        // A slot number with no skill leaves that slot's previous ID in place rather than clearing
        // it.
        for( int slot = 0; slot < 4; ++slot )
        {
            if (slotSkillInfos.ContainsKey(slot + 1))
            {
                playerInfo.curSkillSlots[ slot ] = slotSkillInfos[ slot + 1 ].id;
            }
        }
    }

    /// <summary>
    /// First gets candidates from CheckSkillTarget using the skill's target state, then narrows
    /// them by skill type. The result is empty when there are no candidates or the type selects
    /// nothing.
    /// </summary>
    public List<CharacterBase> FindSkillTargets(SkillInfo kSkillInfo, CharacterBase myCharacter)
    {
        List<CharacterBase> MyTargetList = new List<CharacterBase>();
        List<CharacterBase> SkillTargetList = new List<CharacterBase>();
        MyTargetList = CheckSkillTarget(kSkillInfo.target_State, myCharacter);
        if (MyTargetList.Count == 0)
            return SkillTargetList;

        CharacterBase FirstTarget;
        switch (kSkillInfo.skill_Type)
        {
            case (eSkillActiveType.eACTIVE): { 
                SkillTargetList = MyTargetList;
                break;
            }
            // Passive, plain buff and single-buff skills always return an empty list here, even
            // when candidates exist.
            case (eSkillActiveType.ePASSIVE): {    
                break;
            }
            case (eSkillActiveType.eBUFF):  { 
                break;
            }
            case (eSkillActiveType.eSINGLERECOVERY): { 
                // A single recovery targets only the character the AI picks with the condition
                // value. An empty list comes back when the AI finds none.
                FirstTarget = myCharacter.m_CharAi.FindRecoverySingleTarget(kSkillInfo.target_ConditionValue, MyTargetList);
                if (FirstTarget == null)
                    return SkillTargetList;

                SkillTargetList.Add(FirstTarget);
                break;
            }
            case (eSkillActiveType.ePARTYRECOVERY): {  
                // Party recovery needs the AI to find at least one target under the condition.
                // When it does, the whole candidate list is returned, not only that target.
                FirstTarget = myCharacter.m_CharAi.FindRecoveryPartyTarget(kSkillInfo.target_ConditionValue, MyTargetList);
                if (FirstTarget == null)
                    return SkillTargetList;

                SkillTargetList = MyTargetList;
                break;
            }
            case (eSkillActiveType.eSINGLEBUFF): {
                break;
            }
            case (eSkillActiveType.ePARTYBUFF): {
                SkillTargetList = MyTargetList;
                break;
            }
        }
        return SkillTargetList;
    }

    /// <summary>
    /// Builds candidate targets for a target state through the character's AI. The hostile states
    /// return at most the single nearest enemy. States without a case body return an empty list.
    /// </summary>
    public List<CharacterBase> CheckSkillTarget(eTargetState kTargetState, CharacterBase myCharacter)
    {
        List<CharacterBase> MyTargetList = new List<CharacterBase>();
        List<CharacterBase> FindEnemyList = new List<CharacterBase>();
        CharacterBase AutoAttackTarget = null;
        switch (kTargetState)
        {
            case (eTargetState.eNONE):  {  
                break;
            }
            case (eTargetState.eFRIENDLY): { 
                // The friendly and all-team cases return the AI's list as is, so later changes to
                // it are changes to that list.
                MyTargetList = myCharacter.m_CharAi.FindFriendlyTarget();
                break;
            }
            case (eTargetState.eHOSTILE): {  
                FindEnemyList = myCharacter.m_CharAi.FindEnemyTarget(eTargetState.eHOSTILE);
                // FindAttackNearTarget is called a second time below to get the value that gets
                // added.
                AutoAttackTarget = myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList);
                if (AutoAttackTarget == null)
                    return MyTargetList;

                MyTargetList.Add(myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList));
                break;
            }
            case (eTargetState.eNEARHOSTILE): {
                FindEnemyList = myCharacter.m_CharAi.FindEnemyTarget(eTargetState.eHOSTILE);
                AutoAttackTarget = myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList);
                if (AutoAttackTarget == null)
                    return MyTargetList;

                MyTargetList.Add(myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList));
                break;
            }
            case (eTargetState.eFARHOSTILE): {  
                break;
            }
            case (eTargetState.eNEARFRIENDLY): {
                break;
            }
            case (eTargetState.eFARFRIENDLY): {  
                break;
            }
            // Targets only the caster itself.
            case (eTargetState.eMYSELF):    { 
                MyTargetList.Add(myCharacter);
                break;
            }
            case (eTargetState.eALLMYTEAM): { 
                MyTargetList = myCharacter.m_CharAi.FindAllMyTeamTarget();
                break;
            }
            case (eTargetState.eHOSTILECURRENT): {
                // With a hostile current target this branch adds nothing, so the caller gets an
                // empty list and FindSkillTargets returns no targets.
                if (myCharacter.m_CharAi.CheckCurrentTargetHostile())
                {
                }
                else {
                    FindEnemyList = myCharacter.m_CharAi.FindEnemyTarget(eTargetState.eHOSTILE);
                    AutoAttackTarget = myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList);
                    if (AutoAttackTarget == null)
                        return MyTargetList;

                    MyTargetList.Add(myCharacter.m_CharAi.FindAttackNearTarget(FindEnemyList));
                }
                break;
            }
        }
        return MyTargetList;
    }

    /// <summary>
    /// Chooses an action target for normal attacks and single recoveries. Every other action type
    /// returns null, and the start condition argument is not read.
    /// </summary>
    public CharacterBase CheckActionTarget(NpcAction.eNPpcActionType kActuinGuideType, PDT_START_CONDITION kPdt_Start_Condition, float kActionCondition_Value, List<CharacterBase> kListTarget, CharacterBase myCharacter)
    {
        CharacterBase _FirstTarget = null;
        int calcSkillIndex = -1;
        switch (kActuinGuideType)
        {
            case (NpcAction.eNPpcActionType.eNORMALATTACK): {
                _FirstTarget = FindAttackTarget(myCharacter, kListTarget);
                break;
            }
            case (NpcAction.eNPpcActionType.eSINGLERECOVERY): {
                _FirstTarget = FindRecoverySingleTarget(myCharacter, kActionCondition_Value, kListTarget);
                break;
            }
        }
        return _FirstTarget;
    }

    /// <summary>
    /// Returns the taunting character while it is alive. Otherwise it returns the nearest living
    /// target in the list, or null when none is alive.
    /// </summary>
    public CharacterBase FindAttackTarget(CharacterBase myCharacter, List<CharacterBase> kListTarget)
    {
        int nearestTarget = -1;
        float NearDist = float.MaxValue;
        float CurrentTargetDist;
        // Taunt overrides distance, but only while GetTargetDieCheck reports the taunter as not
        // dead. A dead taunter falls through to the distance search.
        if (myCharacter.m_TauntMove.m_bTaunt && !myCharacter.GetTargetDieCheck(myCharacter.m_TauntMove.m_TauntChar))
        {
            return myCharacter.m_TauntMove.m_TauntChar;
        }

        for (int iTarget = 0; iTarget < kListTarget.Count; ++iTarget)
        {
            // Squared distance keeps the same ordering as real distance without a square root.
            // Ties keep the earlier target, since only a strictly smaller distance replaces it.
            CurrentTargetDist = (kListTarget[iTarget].m_MyObj.position - myCharacter.m_MyObj.position).sqrMagnitude;
            if (kListTarget[iTarget].m_CharState == CHAR_STATE.ALIVE && NearDist > CurrentTargetDist)
            {
                NearDist = CurrentTargetDist;
                nearestTarget = iTarget;
            }
        }
        if (nearestTarget < 0)
            return null;

        return kListTarget[nearestTarget];
    }

    /// <summary>
    /// Picks the living target with the lowest HP percent among those at or under the condition
    /// percent. The HP check compares the target's HP percent with the condition percent.
    /// A taunted character never picks a target.
    /// </summary>
    public CharacterBase FindRecoverySingleTarget(CharacterBase myCharacter, double kActionCondition_Value, List<CharacterBase> kListTarget)
    {
        int weakestTarget = -1;
        double conditionHpPercent = kActionCondition_Value;
        // The starting lowest value is 100, and replacing it needs a strictly lower percentage. A
        // target at full HP can therefore never be picked, even when the condition allows 100.
        double lowestHpPercent = (double)100f;
        double CurrentTargetHp;
        if (myCharacter.m_TauntMove.m_bTaunt)
        {
            return null;
        }

        for (int iTarget = 0; iTarget < kListTarget.Count; ++iTarget)
        {
            DamageCalculationData cDamagecal = kListTarget[iTarget].damageCalculationData;

            double checkHpPercent = conditionHpPercent;
            if (kListTarget[iTarget].m_CharState == CHAR_STATE.ALIVE)
            {
                // HP percent is current over max times 100, so 300 of 1000 HP gives 30. With a
                // condition of 50 and living targets at 40 and 30 percent, the 30 percent target
                // is returned. Targets above the condition are skipped.
                CurrentTargetHp = (cDamagecal.fCURRENT_HIT_POINT / cDamagecal.fMAX_HIT_POINT) * (double)100f;
                if (CurrentTargetHp > checkHpPercent)
                    continue;

                // A strict comparison means equal HP percentages keep the earlier target in the
                // list.
                if (lowestHpPercent > CurrentTargetHp)
                {
                    lowestHpPercent = CurrentTargetHp;
                    weakestTarget = iTarget;
                }
            }
        }
        if (weakestTarget < 0)
            return null;

        return kListTarget[weakestTarget];
    }

    #region GetDataValue
    /// <summary>
    /// Runs the raw cell through SplitString with a backtick first, then splits the result on
    /// delimCh. Every list column in Load is read this way.
    /// </summary>
    private string[] GetDataValue(string data, string delimCh)
    {
        string temp = UtilManager.instance.SplitString("`", data);
        return UtilManager.instance.SplitStringArr(delimCh, temp);
    }

    /// <summary>
    /// Splits a cell into '|'-separated entries, then splits each entry on commas into a list of
    /// strings. For example, 1001,30|1002,20 becomes [[1001,30],[1002,20]]. Callers read items [0]
    /// and [1], so an entry with fewer than two parts throws.
    /// </summary>
    private List<List<string>> GetDataVlueArr(string data)
    {
        List<List<string>> vlaueArr = new List<List<string>>();
        string[] _temp = null;

        _temp = GetDataValue(data, "|");
        
        for (int i = 0; i < _temp.Length; i++)
        {
            vlaueArr.Add(UtilManager.instance.SplitStringArr(",", _temp[i]).ToList());
        }

        return vlaueArr;
    }
#endregion

}
