/*
 * Defines nested data types that describe skills. SkillInfo is one skill row: scalar settings,
 * many list and array fields, effect and animation resource lists, and a few private fields
 * exposed through pass-through properties. ProjectTileInfo describes a projectile and creates its
 * two effect object lists on construction. EffectResInfo describes an effect resource and has
 * three constructors. EffObjInfo carries the playback state of a single effect object, starting
 * from fixed defaults. AnimationResInfo turns a byte mode into a Unity WrapMode.
 */
using UnityEngine;
using System.Collections.Generic;

using syraVex.JalvaLor;

public class SkillDataInfo
{
    #region ProjectTilePaticleScriptable Info
    #region SkillInfoData

    /// <summary>
    /// There is no constructor, so every list and array field starts null and the reference-type
    /// properties return null until set. Ints start at 0 and bLearn starts false.
    /// </summary>
    public class SkillInfo
    {
        /// <summary>
        /// Auto-property that stays null unless a caller assigns a SkillAttributeData built from
        /// the attribute table.
        /// </summary>
        public SkillAttributeData SkillAttributeData { get; set; }
        public int skill_Code;					//스킬 고유 코드
        public int nextSkill_index;             //넘어가는 스킬 index
        public string skill_Name;				//스킬 이름
        public string skill_History;            //스킬 적용 근거
        public string skill_Affect;             //스킬 효과
        public int class_Type;                  // 케릭터 클래스 타입
        public int skill_lv;					//배우기 위한 최소 조건레벨
        public bool bLearn;                     //배웠는지 배우지 않았는지
        public eRequireUseState req_Use_State;  // Require Use Status

        public eSkillActiveType skill_Type;		//스킬 타입 : 직업별 구분이 아닌 타입으로 구별한다 
        public eCastingType casting_Type;		//캐스팅 유형
        public eTargetState target_State;	    //타격 대상즈 입장의 상태( 이값은 자신 )
        public eTargetType target_Type;			//타격 대상 유형
        public int target_ConditionValue;       //타격 대상 값 (몇마리 이상등등)
        public eSkillActionType action_Type;	// 스킬 동작 유형

        public float casting_Time;				//캐스팅 하는 데 걸리는 시간
        public int casting_Time_Count;			//캐스팅 카운트트
        public int skill_Cancel;				//캐스팅중 스킬 취소
        public int hit_Cancel;					// //피격시 스킬 취소 확률
        public List<int> hit_Ani;				//스킬 애니메이션
        public float coolTime;					//스킬 쿨타임
        /// <summary>
        /// default_coolTime and fCheckCoolTime are separate fields; nothing in this class copies
        /// coolTime into them or back.
        /// </summary>
        public float default_coolTime;
        public float fCheckCoolTime;

        public float aniTime;					//스킬 애니메이션 시간
        public eDirTypeSelect direction;		//스킬 사용 방향
        public float area_Size;					//타격 범위
        public int area_Angle;					//타격 각도
        public int skill_Dist;					//스킬 사거리			// 타겟 팅이는 사거리 
        public int dist_Range;

        public List<eAffectCode> system_Affect_Code;		// 시스템 효과 코드
        public List<int> system_Affect_Value;				// 효과 수치
        /// <summary>
        /// Like default_link_Skill_Rate and default_buff_Time, this is an independent field; no
        /// code here fills it from its matching current-value field.
        /// </summary>
        public List<int> default_system_Affect_Value;
        public List<float> Stop_time;
        public List<int> link_Skill_Code;		//	사용이 가능한 다음 스킬들
        public List<int> link_Skill_Rate;
        public List<int> default_link_Skill_Rate;     
        public List<int> chain_Condition;		//	연계 조건 금지 조건
        public List<int> chain_Affect_Code;		// 연계 효과 코드 
        public List<int> chain_Affect_Rate;		//  연계 효과 발동률

        public eBuffType buff_Type;				//스킬종류가 버프일때 발현되는 값들
        public eBuff_Trait buff_trait;
        public int buff_Group;					//버프 그룹 
        public int buff_Lv;						//버프의 레벨
        /// <summary>
        /// A plain float array, so its length and any pairing with default_buff_Time are left to
        /// whoever fills it.
        /// </summary>
        public float[] buff_Time;				// 버프 지속 시간(음수일경우 영구적)
        public float[] default_buff_Time;

        
        public int buff_Dead;					//죽으면 없어지는 버프
        public int buff_LogOut;					//로그아웃시 없어지는 버프
        public int buff_Stage_Out;				//스테이지 나가면 없어지는 버프
        public int buff_Hit_Cancel;				//타격당하면 없어지는 버프
        public int buff_Atk_Control;			//스킬 공격 제어
        public int buff_Move_Control;			//이동 제어
        public int buff_Item_Control;			//아이템 제어
        public int buff_Skill_Control;			//스킬 제어
        public int skill_Icon;					//스킬 아이콘 번호

        public List<int> skill_Animation;		//스킬 애니메이션 번호

        public List<int> skill_Sound;			//스킬 사운드 번호

        public List<int> skill_Effect;			//공격 이펙트
        public List<int> skill_Hit_Effect;		//맞을 때 이펙트
        public List<int> Buff_Effect;
        public int Guide_Effect;				// 가이드 라인

        public List<float> projectile_Speed;	// 투사채 갈때 스피드
        public List<int> projectile_Effect;		// 투사체 이펙트
        public List<ProjectTileInfo> projectTileInfo;

        public int target_Chase;				//타겟 추적 여부

        public eATTACK_TYPE attackType; //공격타입 ( 1:근접공격, 2:원거리공격, 3:투사체공격)

        /// <summary>
        /// Effect resource lists for body, buff, hit and projectile effects are null until
        /// assigned, so check them before iterating.
        /// </summary>
        public List<EffectResInfo> effBodyInfo;
        public List<EffectResInfo> effBuffInfo;
        public List<EffectResInfo> effHitInfo;
        public List<EffectResInfo> effProjectTileInfo;
        public EffectResInfo effGuideInfo;

        public List<AnimationResInfo> aniResInfo;

         /// <summary>
         /// Backing field for the effectSkillManager property; it stays null unless set.
         /// </summary>
         private EffectSkillManager m_EffectSkillManager;

        public int AttackPush; //공격 시 넉백 부여 수치
        public int AddClassBuff; //세력/클래스 관련 버프 부여   (예 - 버서커의 '바바리언의 여신' 스킬로 세력효과 부여)

        // 아이콘 
        private string m_strAtlasName;
        private string m_strSpriteName;

        //스톤 인덱스
        private List<blame_messages.SoulStoneInfo> m_SoulStoneInfoList;

        private int m_nSkillGroup;

        //강화레벨
        private int m_nEnchantLevel;

        /// <summary>
        /// Plain get and set with no checks, like the other properties in this class.
        /// </summary>
        public EffectSkillManager effectSkillManager
        {
            get { return m_EffectSkillManager; }
            set { m_EffectSkillManager = value; }
        }

        public string strAtlasName
        {
            get { return m_strAtlasName; }
            set { m_strAtlasName = value; }
        }

        public string strSpriteName
        {
            get { return m_strSpriteName; }
            set { m_strSpriteName = value; }
        }

        /// <summary>
        /// Returns the stored list reference itself, so a caller that changes the returned list
        /// changes the skill's list.
        /// </summary>
        public List<blame_messages.SoulStoneInfo> soulStoneInfoList
        {
            get { return m_SoulStoneInfoList; }
            set { m_SoulStoneInfoList = value; }
        }

        public int nSkillGroup
        {
            get { return m_nSkillGroup; }
            set { m_nSkillGroup = value; }
        }

        public int nEnchantLevel
        {
            get { return m_nEnchantLevel; }
            set { m_nEnchantLevel = value; }
        }
    }

    /// <summary>
    /// The constructor creates empty pTileObjList and pTileEndObjList. AdditiveSkill and Options
    /// stay null, and bLoop and effTarget_position are stored as strings.
    /// </summary>
    public class ProjectTileInfo
    {        
        
        public int id;
        public string infoName;
        public string bLoop;
        public string endName;
        public int effOrphan;
        public string effTarget_position;
        public float effScale;
        public string scriptName;
        public float DestroyTime;

        public ePROJECTILE_TYPE eType;

        public List<EffObjInfo> pTileObjList;
        public List<EffObjInfo> pTileEndObjList;

        public int[] AdditiveSkill;
        public float[] Options;
        public ProjectTileInfo()
        {
            pTileObjList = new List<EffObjInfo>();
            pTileEndObjList = new List<EffObjInfo>();
        }
    }

    /// <summary>
    /// Only the six-argument constructor creates m_EffObjList; the other two leave it null. Scale
    /// and radius are never set by any constructor, so they stay 0 until set through their
    /// properties.
    /// </summary>
    public class EffectResInfo
    {
        uint m_unEffect_id;
        string m_strEffect_name;
        uint m_unEffect_key_id;
        string m_strEffect_target_position;	
        byte m_byReuse;
        int m_Orphan;
        float m_fEffect_scale;
        bool m_bProjectile;
        bool m_bOverLap;
        float m_fEffectRadius;
        public List<EffObjInfo> m_EffObjList;

        /// <summary>
        /// boneName is stored as the target position and orphan as the int read back through
        /// bOrphan.
        /// </summary>
        public EffectResInfo(uint p_unID, string p_strName, uint p_effKeyID,string boneName,int orphan,byte p_byReuse)
        {
            m_EffObjList = new List<EffObjInfo>();
            this.m_unEffect_id = p_unID;
            this.m_strEffect_name = p_strName;
            this.m_unEffect_key_id = p_effKeyID;
            this.m_strEffect_target_position = boneName;
            this.m_Orphan = orphan;
            this.m_byReuse = p_byReuse;
            this.m_bProjectile = false;
            this.m_bOverLap = false;
        }

        /// <summary>
        /// Sets only the name; the ids, reuse byte and orphan value stay at zero.
        /// </summary>
        public EffectResInfo(string p_strName)
        {
            this.m_strEffect_name = p_strName;
            this.m_bProjectile = false;
            this.m_bOverLap = false;
        }

        public EffectResInfo()
        {
            this.m_bProjectile = false;
            this.m_bOverLap = false;
        }

        public uint unEffectID
        {
            get { return this.m_unEffect_id; }
            set { this.m_unEffect_id = value; }
        }

        public string strEffectName
        {
            get { return this.m_strEffect_name; }
            set { this.m_strEffect_name = value; }
        }

        public uint unEffectKeyID
        {
            get { return this.m_unEffect_key_id; }
            set { this.m_unEffect_key_id = value; }
        }

        public float fEffectScale
        {
            get { return this.m_fEffect_scale; }
            set { this.m_fEffect_scale = value; }
        }

        public float fEffectRadius
        {
            get { return this.m_fEffectRadius; }
            set { this.m_fEffectRadius = value; }
        }

        public string strEffectTargetPosition
        {
            get { return this.m_strEffect_target_position; }
            set { this.m_strEffect_target_position = value; }
        }

        /// <summary>
        /// Despite its prefix this is an int, holding whatever orphan value the constructor or
        /// setter was given.
        /// </summary>
        public int bOrphan
        {
            get { return this.m_Orphan; }
            set { this.m_Orphan = value; }
        }

        public byte byReuse
        {
            get { return this.m_byReuse; }
            set { this.m_byReuse = value; }
        }

        public bool bProjectile
        {
            get { return this.m_bProjectile; }
            set { this.m_bProjectile = value; }
        }

        public bool bOverLap
        {
            get { return this.m_bOverLap; }
            set { this.m_bOverLap = value; }
        }
    }

    /// <summary>
    /// The constructor gives a lifetime of 999 and leaves m_EffName null until
    /// SetEffectSkillObjInfo runs.
    /// </summary>
    public class EffObjInfo
    {
        public GameObject m_EffPrefab;
        public ParticleSystem m_EffPS;
        public bool m_bLooping;
        public float m_fLifeTime;
        public float m_fDuration;

        public float m_fPlayTime;
        public bool m_bIsPlaying;
        public bool m_bStopPlay;
        public string m_EffName;
        public int m_iNewCreate;

        public EffObjInfo()
        {
            m_EffPrefab = null;
            m_EffPS = null;
            m_bLooping = false;
            m_fLifeTime = 999.0f;
            m_fDuration = 0.0f;
            m_fPlayTime = 0.0f;
            m_bIsPlaying = false;
            m_bStopPlay = false;
            m_iNewCreate = 0;
        }
        /// <summary>
        /// Looping, duration and name are always overwritten, but the lifetime changes only when
        /// ltime is above zero. For example, calling it on a new object with ltime 0 and duration 2
        /// keeps the lifetime at 999 and sets the duration to 2.
        /// </summary>
        public void SetEffectSkillObjInfo(bool bLoop, float ltime, float duration, string name)
        {            
            m_bLooping = bLoop;

            if (ltime > 0.0f)
                m_fLifeTime = ltime;

            m_fDuration = duration;
            m_EffName = name;
        }
    }    

    public class AnimationResInfo
    {
        public int animation_id;
        public string animation_name;
        public WrapMode loopType; //0 : Once, 1 : Loop

        /// <summary>
        /// A mode other than 0 or 1 leaves loopType at the enum's zero value, because neither
        /// branch assigns it.
        /// </summary>
        public AnimationResInfo(int id, string name, byte mode)
        {
            this.animation_id = id;
            this.animation_name = name;
            
            if (mode == 0)
                this.loopType = WrapMode.Once;
            else if (mode == 1)
                this.loopType = WrapMode.Loop;
        }
    }
#endregion
#endregion
}
