using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Account data: login, character slots and held currencies.
/// </summary>
public class UserInfo {

    public const int CHARACTER_SLOT_NUM = 4;

    public UserInfo() {
        this.characterSlot	= new List<PlayerInfo>();
        // Starts at the maximum slot count until the server supplies the real number.
        this.characterSlotNum = CHARACTER_SLOT_NUM;
        this.cashMoney = 0;
        this.goldMoney = 0;
    }

    public string ID;
    public string passwd;

    // 캐릭터 정보 4개, characterSlot[0], characterSlot[1] ...  의 형태로 접근
    public List<PlayerInfo> characterSlot;
    // 실제로 게임 플레이 시, 서버로 부터 가져온 캐릭터 슬롯 수
    public int characterSlotNum;

    // 소지 재화
    public float cashMoney;
    public float goldMoney;

    public void LoadPlayerInfoBySlotIndex( int slotIdx ){
    }

}
