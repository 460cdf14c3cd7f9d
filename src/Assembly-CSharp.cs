/// <summary>
/// Declares state enumerations, several of them stored as byte, for AI, animation, chain,
/// channeling, character and common phases, along with attack alert and distance enums, audio
/// sub-item modes, death types, attribute codes and enchant states. It also holds a static class of
/// paired minimum and maximum bounds; none of these types carries logic.
/// </summary>
public enum AISTATE : byte
{
	/// <summary>
	/// Members carry explicit values 0 to 24 in declaration order, all within the byte range.
	/// </summary>
	eNONE = 0,
	eIDLE = 1,
	eIDLE_WALK = 2,
	eATTACK_IDLE = 3,
	eRun = 4,
	eTRACE = 5,
	eATTACK = 6,
	eBE_ATTACKED = 7,
	eDIE = 8,
	STAND = 9,
	SUSPEND = 10,
	AWAKE = 11,
	WAITFORSUMMON = 12,
	AVOID = 13,
	AVOIDATTACK = 14,
	FEAR = 15,
	FOLLOWMASTER = 16,
	FOLLOWTARGET = 17,
	FINDFOLLOWER = 18,
	ATTACKPOSSEEK = 19,
	ATTACKREADY = 20,
	DASHFORATTACK = 21,
	ATTACK = 22,
	RANDOMPVPREADY = 23,
	RANDOMPVPREAI = 24,
}

public enum ANIMATION_STATE : byte
{
	eANIM_START,
	eANIM_LOOP,
	eANIM_END,
}

public enum ATTACK_ALERT
{
	eATTACK_NONE,
	eATTACK_ACTION,
	eATTACK_ALERT,
	eATTACK_DISTANCE,
	eATTACK_MOVE,
}

public enum ATTACK_DISTANCE_STATE
{
	eATTACK_DISTANCE_STATE_NONE,
	eATTACK_DISTANCE_STATE_LEFT,
	eATTACK_DISTANCE_STATE_RIGHT,
	eATTACK_DISTANCE_STATE_BACK,
}

public enum AudioPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
	StartLoopSequenceWithFirst,
	RandomNotSameTwiceOddsEvens
}

public enum AudioSubItemType
{
	Clip,
	Item
}

public enum CHAIN_STATE : byte
{
	eNONE = 0,
	eTHROWBEFORE = 1,
	eTHROW = 2,
	eHOLDING = 3,
	eBACK = 4,
}

public enum CHANNELING_STATE : byte
{
	eNONE = 0,
	eSTART = 1,
	eLOOPREADY = 2,
	eLOOP = 3,
	eEND = 4,
}

public enum CHAR_STATE : byte
{
	ALIVE,
	DEATH,
	/// <summary>
	/// IDLE and NORMAL are aliases with the same value 0 as ALIVE, so code cannot tell the three
	/// apart and a switch may use only one of them as a case label.
	/// </summary>
	IDLE = ALIVE,
	NORMAL = ALIVE,
}

public enum COMMON_STATE : byte
{
	eNONE,
	eSTART,
	eUPDATE,
	eEND,
}

public enum CONDITION_STANDARDS
{
	CONDITION_STANDARDS_NONE,
	CONDITION_STANDARDS_UNDER,
	CONDITION_STANDARDS_OVER
}

public static class Constants
{
	/// <summary>
	/// Each MIN/MAX pair bounds one range; the STAND and REPETITION pairs are int, while the move,
	/// rotation, speed and probability values are float.
	/// </summary>
	public const float SEARCH_MOVE_MIN = 1f;

	public const float SEARCH_MOVE_MAX = 5f;

	public const int SEARCH_STAND_MIN = 1;

	public const int SEARCH_STAND_MAX = 2;

	public const float SEARCH_ROTATION_MIN = 1f;

	public const float SEARCH_ROTATION_MAX = 360f;

	public const float MOVE_SPEED_MAX = 2f;

	public const int SEARCH_MOVE_STAND_REPETITION_MIN = 1;

	public const int SEARCH_MOVE_STAND_REPETITION_MAX = 2;

	public const float SEARCH_MOVE_STAND_ROTATION_MIN = 15f;

	public const float SEARCH_MOVE_STAND_ROTATION_MAX = 360f;

	/// <summary>
	/// This pair straddles zero, running from -50 to 50, unlike the other rotation pairs, which run
	/// from a positive minimum up to 360.
	/// </summary>
	public const float ALERT_MOVE_STAND_ROTATION_MIN = -50f;

	public const float ALERT_MOVE_STAND_ROTATION_MAX = 50f;

	/// <summary>
	/// Probability bounds run from 0 to 100, not from 0 to 1.
	/// </summary>
	public const float SKILL_ATTACK_STAND_PROBABILITY_MIN = 0f;

	public const float SKILL_ATTACK_STAND_PROBABILITY_MAX = 100f;
}

public enum DIE_TYPE : byte
{
	eDIE_NORMAL,
	eDIE_STAND,
	eDIE_BOSS,
}

public enum EAttributeAffect
{
	/// <summary>
	/// Every member has an explicit number, and the numbers are neither contiguous nor in
	/// declaration order (88, 90 to 92, 95 to 97), so a new member needs its own unused explicit
	/// value.
	/// </summary>
	COIN_GAIN_RATIO = 95,
	GOLD_GAIN_RATIO = 88,
	ATTACK_UP_ALL_RATIO = 90,                // 모든 스탯 증폭 공격력
	DEFENSE_UP_ALL_RATIO = 91,               // 모든 스탯 증폭 방어력
	MAX_HP_ALL_RATIO = 92,               // 모든 스탯 증폭 HP
	MONSTOR_LV_REDUCE = 96,
	JUMPFLOOR_MAXRATIO_ADD = 97,         // 층뛰기 수치 증가
}

public enum EBlacksmithShopEnchantState
{
	NONE = 0,
	LOAD = 1,
	READY = 2,
	ITEM_SELECTED = 3,
	ENCHANTING = 4,
	RESULT = 5
}
