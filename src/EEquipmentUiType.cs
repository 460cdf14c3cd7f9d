using UnityEngine;

public enum EEquipmentUiType
{
    /// <summary>
    /// NONE is 0 and is the default, so it shows neither window layout.
    /// </summary>
    NONE,
    NORMAL,                  // 인벤토리 창과 슬롯창이 같이 뜸
    SINGLE_INVENTORY,        // 인벤토리창만 뜸
}
