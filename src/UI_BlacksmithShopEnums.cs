/// <summary>
/// Members from 1 up match ACTION_TYPE by name and value, and only 0 differs. Keep both lists in
/// the same order.
/// </summary>
public enum ACTIONGUIDE_TYPE
{
    eACTIONGUIDE_NONE = 0,
    eACTIONGUIDE_NORMALATTACK,
    eACTIONGUIDE_SKILLATTACK,
    eACTIONGUIDE_SINGLERECOVERY,	    // 단일 회복 (자신 포함)
    eACTIONGUIDE_PARTYRECOVERY,         // 전체 회복
    eACTIONGUIDE_SINGLEBUFF,		    // 단일 버프 (자신 포함)
    eACTIONGUIDE_PARTYBUFF,             // 파티 버프
};

public enum ACTION_TYPE
{
    eACTIONGUIDE_USEBASEATTACK = 0,
    eACTIONGUIDE_NORMALATTACK,
    eACTIONGUIDE_SKILLATTACK,
    eACTIONGUIDE_SINGLERECOVERY,	    // 단일 회복 (자신 포함)
    eACTIONGUIDE_PARTYRECOVERY,         // 전체 회복
    eACTIONGUIDE_SINGLEBUFF,		    // 단일 버프 (자신 포함)
    eACTIONGUIDE_PARTYBUFF,             // 파티 버프
};
