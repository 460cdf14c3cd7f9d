/*
 * Emulates server handlers locally: each public Send method builds a request message, passes it
 * straight to the matching private On handler in this class, and turns the reply's error code into
 * UI updates or popups. The On handlers load the account through m_kSchema, take the current
 * character, check the request against DsDataTable rows, change the account objects in place, and
 * on success persist them with LocalDBManager.SaveAccount before returning the reply. The covered
 * flows are rerolling item jewel sockets, resetting an item's socket change count for enchant
 * stones, granting boss dungeon tickets on dungeon clear, and creating a character. Character
 * creation builds its default items, skills, potions, missions and first pet from template tables.
 */
using System;
using blame_messages;
using UnityEngine;
using System.Collections.Generic;
using Hash = System.Collections.Hashtable;
using SOLVITIX;

namespace syraVex
{
  public partial class DsLocalMachine : NetworkSender
  {
    /// <summary>
    /// Rerolls the jewel kind in each socket listed in change_socket_index for one item of the
    /// current character, charging cash per socket. A returned reply without an error code and
    /// without an item means the uid was not in the character's items.
    /// </summary>
    private JalvaLor.ChangeItemSocketRepl OnChangeItemSocket(JalvaLor.ChangeItemSocketReq pRequest)
    {
      JalvaLor.ChangeItemSocketRepl pReply = new JalvaLor.ChangeItemSocketRepl();
      DsAccount pAccount = m_kSchema.Account_Fetch();
      DsCharacter pCharacter = pAccount.GetCharacter(pAccount.GetCurrentCharacter());
      JalvaLor.ChangeItemSocketReq pMessage = pRequest;

      Dictionary<int, DsItem> itemList = pCharacter.FetchItems();
      int uid = (int)pMessage.item_uid;
      int price = 0;

      DsItem item = null;
      itemList.TryGetValue(uid, out item);
      if (item == null)
        return pReply;

      Dictionary<int, DsJewel> jewelList = item.GetJewels();
      Dictionary<int, int> socketProps = item.GetSocketProps();

      DsDataTable.ItemDataTable itemInfo = DsDataTable.GetItemDataTable((int)item.GetID());
      if (itemInfo == null)
      {
        pReply.set_error_code(blame_messages.ErrorCode.ITEM_NOT_FOUND_EQUIPMENT);
        return pReply;
      }
      int grade = itemInfo.m_lGrade;

      DsDataTable.JewelSocketChangeDataTable socketChangeInfo = DsDataTable.GetJewelSocketChangeDataTable(grade);
      if (socketChangeInfo == null)
      {
        pReply.set_error_code(blame_messages.ErrorCode.JEWEL_SOCKET_CHANGE_DOES_NOT_EXIST);
        return pReply;
      }

      // Only the count stored before this request is compared, so the request goes ahead whenever
      // fewer than m_ChangeMaxCount changes were recorded so far.
      if(item.GetSocketChangeCount() >= socketChangeInfo.m_ChangeMaxCount)
      {
        pReply.set_error_code(blame_messages.ErrorCode.JEWEL_SOCKET_MAX_COUNT);
        return pReply;
      }

      int changeCount = pMessage.change_socket_index.Count;

      // The cost scales with the number of listed sockets; for example m_Price_Cash 50 and three
      // socket indices cost 150.
      price = socketChangeInfo.m_Price_Cash * changeCount;

      // With 100 cash and a price of 150 the difference is -50, so the request fails here before
      // any socket or jewel is touched.
      if (pAccount.GetCash() - price < 0)
      {
        pReply.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_CASH);
        return pReply;
      }

      List<int> beforeJewelKeys = new List<int>(); //로그용
      //변경
      int randJewelKey;
      // The first and last entries of the jewel subkind list are the bounds passed to
      // RandomMinMax, so the list must hold at least one entry.
      List<int> subKind = DsDataTable.GetJewelSubkind();
      int begin = subKind[0];
      int last = subKind[subKind.Count - 1];

      for (int i = 0; i < changeCount; i++)
      {
        int socketIndex = (int)pMessage.change_socket_index[i];
        int changeBeforeJewelKey = 0;
        // TryGetValue leaves 0 when the socket index has no entry, so 0 is recorded for a socket
        // that held nothing.
        socketProps.TryGetValue(socketIndex, out changeBeforeJewelKey);
        beforeJewelKeys.Add(changeBeforeJewelKey);

        randJewelKey = RandomMinMax(begin, last);

        // Remove followed by Add replaces the value, or adds the socket when the index was not
        // present. An index listed twice is rerolled twice and recorded twice.
        socketProps.Remove(socketIndex);
        socketProps.Add(socketIndex, randJewelKey);
      }

      //장착중인 젬 아웃
      for (int i = 0; i < changeCount; i++)
      {
        // Each listed socket index removes at most one equipped jewel, the first whose
        // GetSocketIdx matches.
        foreach (var jewel in jewelList)
        {
          DsJewel jewelValue = null;
          // This lookup uses the key being enumerated, so it returns the same object as
          // jewel.Value.
          jewelList.TryGetValue(jewel.Key, out jewelValue);
          if (jewelValue == null)
            continue;

          int socketIndex = (int)pMessage.change_socket_index[i];
          if (socketIndex == jewelValue.GetSocketIdx())
          {
            // The break right after Remove is required because changing a Dictionary during
            // foreach makes the enumerator throw InvalidOperationException on its next step.
            jewelList.Remove(jewel.Key);
            break;
          }
        }
      }

      //소켓 변경 횟수를 변경해줌.
      int curCount = item.GetSocketChangeCount() + changeCount;
      // The count grows by the number of sockets changed in this request, not by one.
      item.SetSocketChangeCount(curCount);

      syraVex.JalvaLor.ItemInfo pResultItem = pReply.mutable_item();
      // The item is serialized after the socket and jewel changes so the reply carries its new
      // state.
      MakeItemInfo(uid, pResultItem, item);

      // Cash is deducted only after every check has passed, and SaveAccount then persists the item
      // changes and the new balance together.
      int remainCache = (int)pAccount.GetCash() - price;
      pAccount.SetCash(remainCache);
      pReply.set_remain_cash(remainCache);
      LocalDBManager.instance.SaveAccount(pAccount);
      return pReply;
    }

    /// <summary>
    /// Asks for an item's socket change count to be reset and refreshes the socket change UI with
    /// the returned item.
    /// </summary>
    public void SendInitItemSocketChangeCount(long itemUid)
    {
      JalvaLor.InitItemSocketChangeCountReq pMessage = new JalvaLor.InitItemSocketChangeCountReq();
      JalvaLor.InitItemSocketChangeCountRepl pReply = null;

      pMessage.item_uid = itemUid;

      // The local handler runs synchronously, so pReply is ready as soon as this call returns.
      pReply = this.OnInitItemSocketChangeCount(pMessage);

      switch (pReply.error_code)
      {
        case ErrorCode.SUCCESS:
        {
         
          ItemData curitem = NetworkManager.instance.ParseItemInfo(pReply.item);

          // The inventory entry is replaced first and the jewel socket panel is rebuilt from the
          // same parsed item.
          InGameManager.instance.m_uiInven.m_ChangeItemSocket.ChangeInvenItem(curitem);
          InGameManager.instance.m_uiInven.m_ChangeItemSocket.Init_ItemJewelSocketInfo(curitem, true);

          // The handler sets remain_enchant_stone only on success, so the player's stone count is
          // updated only when the reset went through.
          if (pReply.remain_enchant_stoneSpecified)
          {
            
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertEnchantStone(pReply.remain_enchant_stone);
          }

          PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["msg_init_itemsocket_count"],
                                                     CDataManager.m_LocalText["ok"], null);
        }
        break;
        case ErrorCode.NOT_ENOUGH_ENCHANT_STONE:
        {
          PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_enchant_stone"],
                                                     CDataManager.m_LocalText["ok"], null);
        }
        break;

        default:
        {
          // Unhandled codes show a generic message with the numeric or named error code appended
          // on a new line.
          string strError = CDataManager.m_LocalText["wrong_request"] + "\n" + pReply.error_code;
          PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["ok"], null);
        }
        break;
      }
    }

    #region Initializing Item Socket Change Count
    /// <summary>
    /// Resets an item's socket change count to zero in exchange for the enchant stones given by
    /// m_Price_Init for the item's grade.
    /// </summary>
    JalvaLor.InitItemSocketChangeCountRepl OnInitItemSocketChangeCount(JalvaLor.InitItemSocketChangeCountReq pRequest)
    {
      JalvaLor.InitItemSocketChangeCountRepl pReply = new JalvaLor.InitItemSocketChangeCountRepl();
      DsAccount pAccount = m_kSchema.Account_Fetch();
      DsCharacter pCharacter = pAccount.GetCharacter(pAccount.GetCurrentCharacter());
      Dictionary<int, DsItem> itemList = pCharacter.FetchItems();
      Dictionary<int, DsBaseMaterial> materialsList = pCharacter.FetchBaseMaterials();

      JalvaLor.InitItemSocketChangeCountReq pMessage = pRequest;

      int uid = (int)pMessage.item_uid;
      int price = 0;

      if (!itemList.ContainsKey(uid))
      {
        pReply.set_error_code(ErrorCode.ITEM_NOT_FOUND_EQUIPMENT);
        return pReply;
      }

      DsItem item = null;
      itemList.TryGetValue(uid, out item);

      // This branch saves and returns a reply with no error code set when the key exists but maps
      // to a null item.
      if (item == null)
      {
        LocalDBManager.instance.SaveAccount(pAccount);
        return pReply;
      }

      DsDataTable.ItemDataTable itemInfo = DsDataTable.GetItemDataTable((int)item.GetID());
      if (itemInfo == null)
      {
        pReply.set_error_code(blame_messages.ErrorCode.ITEM_NOT_FOUND_EQUIPMENT);
        return pReply;
      }

      int grade = itemInfo.m_lGrade;

      DsDataTable.JewelSocketChangeDataTable socketChangeInfo = DsDataTable.GetJewelSocketChangeDataTable(grade);
      if (socketChangeInfo == null)
      {
        pReply.set_error_code(blame_messages.ErrorCode.JEWEL_SOCKET_CHANGE_DOES_NOT_EXIST);
        return pReply;
      }

      int enchantStone = pCharacter.GetEnchantStone();
      int requireStone = socketChangeInfo.m_Price_Init;

      if (enchantStone < requireStone)
      {
        pReply.set_error_code(blame_messages.ErrorCode.NOT_ENOUGH_ENCHANT_STONE);
        return pReply;
      }

      int remainStone = pCharacter.GetEnchantStone() - requireStone;
      pCharacter.SetEnchantStone(remainStone);
      // A count of zero lets OnChangeItemSocket pass its m_ChangeMaxCount check again.
      item.SetSocketChangeCount(0);

      syraVex.JalvaLor.ItemInfo pResultItem = pReply.mutable_item();
      MakeItemInfo(uid, pResultItem, item);
      // The remaining stone count is read back from the character after the deduction, which is
      // the value the sender passes to InsertEnchantStone.
      pReply.set_remain_enchant_stone(pCharacter.GetEnchantStone());
      
      LocalDBManager.instance.SaveAccount(pAccount);

      return pReply;
    }
    #endregion Initializing Item Socket Change Count



    #region Clear dungeon
    /// <summary>
    /// Reports a cleared stage and shows any boss dungeon tickets earned.
    /// </summary>
    public void SendClearDungeonReq()
    {
      JalvaLor.ClearDungeonReq pMessage = new JalvaLor.ClearDungeonReq();
      JalvaLor.ClearDungeonRepl pReply = null;


      // The dungeon id comes from the stage index of the map that was last played.
      pMessage.dungeon_id = MapManager.instance.LastPlayMapData.StageIndex;
      pReply = this.OnClearDungeon(pMessage);

      switch (pReply.error_code)
      {
        case ErrorCode.SUCCESS:
          {
           
            // add_ticket_count is present only when the map has a reward group, and it may be 0.
            if (pReply.add_ticket_countSpecified)
            {
              InGameManager.instance.m_uiStageClear.SetAdditionalRewardInfo((int)pReply.add_ticket_count);
            }


            if (pReply.remain_ticket_countSpecified)
            {
              PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG(pReply.remain_ticket_count);
            }

          }
          break;
        default:
          {

            // Failures show the error code's name rather than localized text.
            PopupManager.instance.ShowPopupOneButton(pReply.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
          }
          break;
      }
    }

    /// <summary>
    /// Rolls the map's reward group and adds the rolled item grade to the character's boss dungeon
    /// tickets.
    /// </summary>
    private JalvaLor.ClearDungeonRepl OnClearDungeon(JalvaLor.ClearDungeonReq pRequest)
    {
      syraVex.JalvaLor.ClearDungeonRepl pReply = new syraVex.JalvaLor.ClearDungeonRepl();
      DsAccount pAccount = m_kSchema.Account_Fetch();
      DsCharacter pCharacter = pAccount.GetCharacter(pAccount.GetCurrentCharacter());

      syraVex.JalvaLor.ClearDungeonReq pMessage = pRequest;

      int dungeonUid = (int)pMessage.dungeon_id;
      int currStage = pCharacter.GetCurrentStage();
      DsDataTable.MapDataTable mapData = DsDataTable.GetMapDataTable(dungeonUid);
      if (mapData == null)
      {
        pReply.set_error_code(blame_messages.ErrorCode.MAP_DOES_NOT_EXIST);
        return pReply;
      }

      // A reward group of 0 skips the roll, but the reply still reports SUCCESS and the current
      // ticket count.
      int randomGroup = mapData.m_lRewardGroup;
      int resultItemGrade = 0;

      if (randomGroup != 0)
      {
        // For non-negative rand() results the roll falls between 1 and 10000, and
        // GetRandomBoxDataIndex maps it to an entry of the reward group.
        int randVal = rand() % 10000 + 1;

        int randomIndex = GetRandomBoxDataIndex(randomGroup, randVal);
        int finalIndex = GetRealRandomBoxIndex(currStage, randomGroup, randomIndex);
        // The random box row is keyed by both the group and the index that GetRealRandomBoxIndex
        // derives from the current stage.
        DsDataTable.RandomBoxDataTable randomBoxData = DsDataTable.GetRandomBoxDataTable(DsDataTable.CalcDoubleKeyDataIndex(randomGroup, finalIndex));
        if (randomBoxData == null)
        {
          resultItemGrade = 0;
        }
        else
        {
          // The row's item grade is used directly as the number of tickets to grant.
          resultItemGrade = randomBoxData.m_lItemGrade;
        }


        // Only a positive grade changes the tickets; for example 2 tickets plus grade 3 gives 5.
        if (resultItemGrade > 0)
        {
          int TicketBossDungeon = (int)pCharacter.GetTicketBossDungeon() + resultItemGrade;
          pCharacter.SetTicketBossDungeon(TicketBossDungeon);
        }
       
        pReply.set_add_ticket_count(resultItemGrade);
      }

      pReply.set_remain_ticket_count((long)pCharacter.GetTicketBossDungeon());
      pReply.set_error_code(blame_messages.ErrorCode.SUCCESS);
      LocalDBManager.instance.SaveAccount(pAccount);

      return pReply;
    }
    #endregion

    #region Create Character

    /// <summary>
    /// Creates a character from a class and name, then updates the lobby, the first pet, the start
    /// cash and analytics, and selects the new character.
    /// </summary>
    public void SendCreateCharacter(blame_messages.CharacterClass eClass, string strName)
    {
      JalvaLor.CreateCharacterReq pMessage = new JalvaLor.CreateCharacterReq();
      JalvaLor.CreateCharacterRepl pReply = null;


      pMessage.attrclass = eClass;
      pMessage.name = strName;

      pReply = this.OnCreateCharacter(pMessage);

      string strError = string.Empty;
      switch (pReply.error_code)
      {
        case ErrorCode.CHARACTER_NAME_LENGTH_TOO_LONG: // 캐릭터 이름이 정해진 길이 (18byte 이상)초과함
          {
            UI_CharacterSelect _UI = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
            _UI.ShowErrorPopup();
          }
          break;
        // Too-short and invalid names end here without any popup.
        case ErrorCode.CHARACTER_NAME_LENGTH_TOO_SHORT:
        case ErrorCode.CHARACTER_NAME_INVALID:
          break;
        case ErrorCode.CHARACTER_NAME_DUPLICATED: // 캐릭터 이름 중복
          {
            UI_CharacterSelect _UI = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
            _UI.ShowExistIDPopup();
          }
          break;
        case ErrorCode.SUCCESS:
          {
            if (pReply.character != null)
            {
            
              #region 캐릭터 생성 성공

              // The daily check time and camera mode keys are removed, and the auto boss flag is
              // reset, so the new character starts without values left by an earlier one.
              if (PlayerPrefs.HasKey("DailyCheckTime") == true)
              {
                PlayerPrefs.DeleteKey("DailyCheckTime");
              }

              if (PlayerPrefs.HasKey("QuarterViewCameraModeEnumValue") == true)
              {
                PlayerPrefs.DeleteKey("QuarterViewCameraModeEnumValue");
              }

              PlayerPrefs.SetInt("AutoBossCheck", 0);
              UI_CharacterSelect _UI = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);

              _UI.m_Select_CharacterInfo = new CharacterLobbyInfo();
              // The lobby info is built from the reply's character data.
              _UI.m_Select_CharacterInfo.Initialize((syraVex.JalvaLor.CharacterInfo)pReply.character);

              // Potions are copied from the reply only when Initialize left the potion dictionary
              // null.
              if(_UI.m_Select_CharacterInfo.playerInfo.myPotionDic == null)
              {
                _UI.m_Select_CharacterInfo.playerInfo.myPotionDic = new Dictionary<int, PotionData>();
                for (int i = 0; i < pReply.potions.Count; i++)
                {
                  _UI.m_Select_CharacterInfo.playerInfo.myPotionDic.Add((int)pReply.potions[i].code, PlayerManager.instance.GetPotionData(pReply.potions[i]));
                }
              }

              _UI.m_Select_CharacterInfo.playerInfo.firstPet_Index = (int)pReply.first_pet_index;
              // first_pet_index is one-based, so the summon list is indexed one lower;
              // OnCreateCharacter stores the pet under that same zero-based key.
              NpcManager.instance.m_PlayerSummonList[_UI.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].Acquire = true;
              NpcManager.instance.m_PlayerSummonList[_UI.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].isAcquire = true;
              NpcManager.instance.m_PlayerSummonList[_UI.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].nCount = 1;

              // start_cash carries the account's new cash total, which is applied unless this
              // creation happens while changing characters.
              if (!MyLobbyManager.instance.m_bChangeChar && pReply.start_cashSpecified)
              {
                UserManager.instance.SetGoods(RewardType.CASH, pReply.start_cash);
              }

              UserManager.instance.AddCharacterLobbyInfo(_UI.m_Select_CharacterInfo);

              UserManager.instance.iUserCount += 1;

              // When the previous scene was MyLobby the current playing character index is left
              // unchanged.
              if (SceneManager.instance.GetPrevScene() != SceneManager.eSCENE_STATE.MyLobby)
              {
                UserManager.instance.SetCharacterIndex(pReply.character.uid);
                UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);
              }

              // Selection proceeds as if the user had pressed the select button.
              _UI.ClickButton_SendSelChar();
              #region Tapjoy
              if (pReply.character.attrclass == CharacterClass.CHARACTER_CLASS_NOBLE_MALE)
              {
                TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.first_time_experience.ToString(), TapjoyMgr.eACTIVITY.newcharater_male.ToString());
              }
              else
              {
                TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.first_time_experience.ToString(), TapjoyMgr.eACTIVITY.newcharater_female.ToString());
              }

              // The activity names are built by string concatenation, giving "characterlevel_1"
              // and "reborn_level_0".
              TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.first_time_experience.ToString(), TapjoyMgr.eACTIVITY.characterlevel_.ToString() + 1);
              TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.first_time_experience.ToString(), TapjoyMgr.eACTIVITY.reborn_level_.ToString() + 0);
              #endregion

              #endregion
            }
            else
            {
              // A SUCCESS code with no character data is treated like a failure and offers the
              // feedback action.
              strError = CDataManager.m_LocalText["ask_to_front"] + "\n" + pReply.error_code;
              PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["feedback"], delegate () { UserManager.instance.ClickFeedback(); });
            }
          }
          break;
        default:
          {
            strError = CDataManager.m_LocalText["ask_to_front"] + "\n" + pReply.error_code;
            PopupManager.instance.ShowPopupOneButton(strError, CDataManager.m_LocalText["feedback"], delegate () { UserManager.instance.ClickFeedback(); });
          }
          break;
      }
    }
    #endregion Create Character

    #region Send Create character

    /// <summary>
    /// Builds a new character for the current account, adds start cash, and returns the character,
    /// its potions and its first pet index.
    /// </summary>
    private JalvaLor.CreateCharacterRepl OnCreateCharacter(JalvaLor.CreateCharacterReq pRequest)
    {
      JalvaLor.CreateCharacterRepl pReply = new JalvaLor.CreateCharacterRepl();
      DsAccount pAccount = m_kSchema.Account_Fetch();

      Dictionary<string, DsCharacter> Characters = pAccount.FetchCharacters();

      JalvaLor.CreateCharacterReq pMessage = pRequest;
      JalvaLor.CreateCharacterRepl pAnswer = pReply;

      blame_messages.CharacterClass eAttrClass = pMessage.attrclass;
      string strName = pMessage.name;

      int Length = strName.Length;

      // string.Length counts UTF-16 code units, so a name of 18 characters is accepted and 19 is
      // rejected.
      if (Length > 18)
      {
        pAnswer.set_error_code(ErrorCode.CHARACTER_NAME_LENGTH_TOO_LONG);
        return pAnswer;
      }

      // Character data rows are zero-based while class values start at 1, so class 1 reads row 0.
      int ClassIndex = (int)(eAttrClass) - 1;
      CExcelData_CHARACTER_DATA pInstance = CExcelData_CHARACTER_DATA.instance;

      DsCharacter pNewChar = CreateCharacterFromTemplate(eAttrClass,  strName,  pAccount.Id(),  0);

      // The new character becomes the current one and is stored under its object id.
      pAccount.SetCurrentCharacter(pNewChar.GetObjectId());
      Characters.Add(pNewChar.GetObjectId(), pNewChar);

      CExcelData_RESTRICTION_DATA pRestrictionData = CExcelData_RESTRICTION_DATA.instance;
      uint lCash = pRestrictionData.RESTRICTION_DATABASE_GetSTART_CASH(0);
      // The start cash is added to the existing balance, and the total is returned; for example
      // 100 cash plus a START_CASH of 50 stores and sends 150.
      int Cash = (int)pAccount.GetCash() + (int)lCash;
      pAccount.SetCash(Cash);
      pAnswer.set_start_cash(Cash);

      Dictionary<int, int> DayDungeonCounts = pAccount.GetDayDungeonCounts();
      // The class value is the key of the day dungeon counter, which starts at zero.
      DayDungeonCounts.Add((int)eAttrClass, 0);

      syraVex.JalvaLor.CharacterInfo pCharInfo = pAnswer.mutable_character();
      MakeCharacterInfo((int)eAttrClass, pCharInfo, pNewChar, 0);

      Dictionary<int, DsPotion> istPotion = pNewChar.FetchPotions();

      // Each potion the template gave the character is added to the reply, with its dictionary key
      // as the potion code.
      foreach (KeyValuePair<int, DsPotion> el in istPotion)
      {
        DsPotion pPotionData = el.Value;
        syraVex.JalvaLor.PotionInfo pPotionInfo = pAnswer.add_potions();
        MakePotionInfo(el.Key, pPotionInfo, pPotionData);
      }

      long Pet = pInstance.CHARACTER_DATABASE_GetPET_FIRST(ClassIndex);
      pAnswer.set_first_pet_index(Pet);

      Dictionary<int, DsPet> istPet = pNewChar.FetchPets();

      DsPet pPet = DsPet.Create();
      // The pet starts at grade 1, level 1, enchant 0, exp level 1 and exp 0, unequipped with
      // equip index -1, acquired, alive and with a count of 1.
      SetPetDataBase(pPet,
          1,
          1,
          0,
          1,
          0,
          false,
          -1,
          true,
          true,
          false,

          pInstance.CHARACTER_DATABASE_GetPET_FIRST(ClassIndex) - 1,
          1);

      istPet.Add(pInstance.CHARACTER_DATABASE_GetPET_FIRST(ClassIndex) - 1, pPet);

      pAnswer.set_error_code(ErrorCode.SUCCESS);

      LocalDBManager.instance.SaveAccount(pAccount);
      return pAnswer;
    }

    #region Create character
    #region NEW SEASON
    /// <summary>
    /// Builds a character from the class template and the restriction and PVP tables, filling its
    /// stats, items, skills, potions and missions. Returns null when DsCharacter.Create fails or no
    /// template exists for the class.
    /// </summary>
    private DsCharacter CreateCharacterFromTemplate(blame_messages.CharacterClass eCharClass,
                                                   string sName,
                                                   string uuObjectId, int lAddSkillPoint)
    {
      DsCharacter pCharacter = DsCharacter.Create(sName);
      if (pCharacter == null)
      {
        return null; // failed
      }

      long Now = CurrentTime();

      // When no PVP season exists yet, one is created with value 1 and the current time, so
      // SetMySeason always has a season to read.
      DsSeason pSeason = DsSeason.FetchByKey((int)SeasonType.PVP);
      if (pSeason == null)
      {
        pSeason = DsSeason.Create((int)SeasonType.PVP);
        pSeason.SetValue(1);
        pSeason.SetUpdateTime(Now);
      }

      DsDataTable.CharacterDataTable pCharClassTemplate = DsDataTable.GetCharacterDataTable((int)eCharClass);
      if (pCharClassTemplate == null)
      {
        return null;
      }
     

      CExcelData_RESTRICTION_DATA pRestriction = CExcelData_RESTRICTION_DATA.instance;
      CExcelData_PVP_DATA pPvpData = CExcelData_PVP_DATA.instance;

      // The character gets the nil UUID as its object id, and OnCreateCharacter uses that id as
      // the dictionary key.
      pCharacter.SetObjectId(DsSchema.boost_uuids_nil_uuid());
      pCharacter.SetAccount(uuObjectId);

      pCharacter.SetAttrClass((int)eCharClass);

      pCharacter.SetLevel(1);
      pCharacter.SetExp(0);

      pCharacter.SetRebirthLevel(0);
      pCharacter.SetRebirthExp(0);

      // Starting values come from row 0 of the restriction table.
      pCharacter.SetAPoint((int)pRestriction.RESTRICTION_DATABASE_GetSTART_AP(0));
      // Both skill point pools receive the same added amount; OnCreateCharacter passes 0.
      pCharacter.SetSkillPoint1(lAddSkillPoint);
      pCharacter.SetSkillPoint2(lAddSkillPoint);
      pCharacter.SetLastResetAPointTime(Now);

      pCharacter.SetExtendInventorySlotCount(pRestriction.RESTRICTION_DATABASE_GetSTART_INVEN_SLOT(0));

      pCharacter.SetMySeason(pSeason.GetValue());     // ** 자신의 시즌 번호

      pCharacter.SetPvpPoint((int)pRestriction.RESTRICTION_DATABASE_GetSTART_PP(0));
      pCharacter.SetLastResetPPointTime(Now);

      pCharacter.SetFFPoint((int)pRestriction.RESTRICTION_DATABASE_GetSTART_FP(0));
      pCharacter.SetLastResetFPointTime(Now);

      pCharacter.SetTrialPoint((int)pRestriction.RESTRICTION_DATABASE_GetSTART_GP(0));
      pCharacter.SetLastResetTPointTime(Now);

                                                    //시험의 제단 소탕용
      pCharacter.SetLastTrialDungeon(0);
      pCharacter.SetTrialGauge(0);
      
      pCharacter.SetFSPoint(0);
      pCharacter.SetDeleteFriendCount(0);
      pCharacter.SetBingoStartTime(0);
      pCharacter.SetNewMail(false);
      pCharacter.SetNewFriendMail(false);


      pCharacter.SetPvpWeekReward(true); // Default: true 
      pCharacter.SetFFWeekReward(true); // Default: true 


      pCharacter.SetCurrentStance(1);                     // 1 = Default 
      pCharacter.SetShopFreeTicketTime(Now);

      pCharacter.SetCurrentStage(1);

      pCharacter.SetRebirthTimes(0);

      pCharacter.SetPvpStreak(0);
      pCharacter.SetPvpTotalBattleCount(0);
      pCharacter.SetPvpWinCount(0);
      pCharacter.SetPvpLoseCount(0);
      pCharacter.SetPvpDrawCount(0);

      pCharacter.SetPvpScore(1000);

      pCharacter.SetPvpMyAttackPower(0);

      pCharacter.SetSavedVersion(0);
      pCharacter.SetCreatedDate(CurrentTime());
      pCharacter.SetBoughtSkillPoint(0);
      // The character starts with the maximum number of PVP tickets.
      int lDefalutPvPTicketCount = pPvpData.PVP_DATABASE_GetPVP_TICKET_MAX(0);
        pCharacter.SetPvpTicketCount(lDefalutPvPTicketCount);

      //골드, 코인 초기화
      pCharacter.SetGold(pRestriction.RESTRICTION_DATABASE_GetSTART_GOLD(0));
      pCharacter.SetCoin(pRestriction.RESTRICTION_DATABASE_GetSTART_COIN(0));
      // A positive starting coin also raises MaxGainCoin by the same amount, so the lifetime coin
      // gain includes the starting grant.
      if (pRestriction.RESTRICTION_DATABASE_GetSTART_COIN(0) > 0)
      {
        double MaxGainCoin = pCharacter.GetMaxGainCoin() + pRestriction.RESTRICTION_DATABASE_GetSTART_COIN(0);
        pCharacter.SetMaxGainCoin(MaxGainCoin);
      }

      Dictionary<int, DsItem> pMyItems = pCharacter.FetchItems();

      Dictionary<MissionType, Dictionary<int, int>> pMissionMap = new Dictionary<MissionType, Dictionary<int, int>>();
      // Each non-zero equipment id from the template is created once in the equipped status.
      foreach (int iEquipID in pCharClassTemplate.m_EquipItemVec)
      {
        if (iEquipID != 0)
        {
          List<int> lUidVec = new List<int>();
          blame_messages.CharacterClass curCharClass = (blame_messages.CharacterClass)pCharacter.GetAttrClass();
          CreateCharacterDefaultItems(pMyItems, iEquipID, blame_messages.ItemStatus.ITEM_STATUS_EQUIPMET, 1, ref lUidVec, pMissionMap, curCharClass);
        }
      }

      // m_StartItemVec and m_StartItemCountVec are parallel lists, so entry i of the count list
      // gives how many of item i to create.
      int TypeSize = pCharClassTemplate.m_StartItemVec.Count;
      for (int i = 0; i < TypeSize; i++)
      {
        int iItemID = pCharClassTemplate.m_StartItemVec[i];
        if (iItemID != 0)
        {
          List<int> lUidVec = new List<int>();
          ItemCreates(pMyItems, iItemID, blame_messages.ItemStatus.ITEM_STATUS_NONE, pCharClassTemplate.m_StartItemCountVec[i], lUidVec, pMissionMap);
        }
      }

      Dictionary<int, DsSkill> pMySkills = pCharacter.FetchSkills();
      bool isContainSkill = false;

     

      // Every stance from NORMAL through PLAYER_STANCE1 is visited, with its table keyed by both
      // the class and the stance.
      for (int iStance = (int)StanceType.NORMAL; iStance <= (int)StanceType.PLAYER_STANCE1; iStance++)
      {
        DsDataTable.StanceTable pStanceTemplate = DsDataTable.GetStanceTable(DsDataTable.CalcDoubleKeyDataIndex((int)eCharClass, iStance));

        for (int i = 0; i < pStanceTemplate.m_ActiveSkillVec.Count; i++)
        {
          DsSkill pSkill = DsSkill.Create();

          pSkill.SetStance(iStance);
          pSkill.SetFirst(0);
          pSkill.SetSecond(0);
          pSkill.SetThird(0);
          pSkill.SetFourth(0);
          // Slot numbers are one-based positions in the stance's active skill list.
          pSkill.SetSlotNo(i + 1);
          pSkill.SetIsOpen(false);

          // A skill id already added by an earlier stance is skipped, so the first stance that
          // lists it keeps it.
          isContainSkill = pMySkills.ContainsKey(pStanceTemplate.m_ActiveSkillVec[i]);
          if (isContainSkill) continue;

          pMySkills.Add(pStanceTemplate.m_ActiveSkillVec[i], pSkill);
        }
      }

      Dictionary<int, DsPotion> pMyPotion = pCharacter.FetchPotions();
      // The loop runs over the count list and reads the potion id at the same index, so
      // m_StartPotionVec must be at least as long.
      for (int i = 0; i < pCharClassTemplate.m_StartPotionCountVec.Count; i++)
      {
        DsPotion pPotion = DsPotion.Create();
        pPotion.SetCount(pCharClassTemplate.m_StartPotionCountVec[i]);
        pPotion.SetStartTime(0);
        pPotion.SetElapsedTime(0);
        isContainSkill = pCharClassTemplate.m_StartPotionVec.Contains(i);

        pMyPotion.Add(pCharClassTemplate.m_StartPotionVec[i],  pPotion);
      }


      Dictionary<int, DsMission> pMissionList = pCharacter.FetchMissions();

      List<int> pstMissionList = DsDataTable.GetMissionVec();
      foreach (int item in pstMissionList)
      {
        // Each mission entry packs its id and step as id*100 + step; for example 1203 becomes
        // mission 12 at step 3.
        int ItemConvert = item / 100;
        int Difference = item % 100;

        DsMission pMission = DsMission.Create();
        pMission.SetStep(Difference);
        pMission.SetCount(0);
        pMission.SetIsReward(false);
        // Normal, achievement and daily missions share one dictionary, so their ids must be
        // distinct, because Add throws on a duplicate key.
        pMissionList.Add(ItemConvert, pMission);
      }

      List<int> pstAcvMissionList = DsDataTable.GetAcvMissionVec();
      foreach (int item in pstAcvMissionList)
      {
        int ItemConvert = item / 100;
        int Difference = item % 100;

        DsMission pMission = DsMission.Create();
        pMission.SetStep(Difference);
        pMission.SetCount(0);
        pMission.SetIsReward(false);
        pMissionList.Add(ItemConvert, pMission);
      }

      List<int> pstDayMissionList = DsDataTable.GetDayMissionVec();
      foreach (int item in pstDayMissionList)
      {
        int ItemConvert = item / 100;
        int Difference = item % 100;

        DsMission pMission = DsMission.Create();
        pMission.SetStep(Difference);
        pMission.SetCount(0);
        pMission.SetIsReward(false);
        pMissionList.Add(ItemConvert, pMission);
      }
      pCharacter.SetMissionResetTime(Now);

      pCharacter.SetGameSeason(2);
      return pCharacter;
    }
    #endregion
    #endregion Create character

    /// <summary>
    /// Copies a potion's count and timers into a reply entry, with the given index as its code.
    /// </summary>
    private void MakePotionInfo(int Index, syraVex.JalvaLor.PotionInfo pPotionInfo, DsPotion pPotion)
    {
      pPotionInfo.set_code(Index);
      pPotionInfo.set_count(pPotion.GetCount());
      pPotionInfo.set_start_time(pPotion.GetStartTime());
      pPotionInfo.set_elapsed_time(pPotion.GetElapsedTime());
    }

    /// <summary>
    /// Sets every pet field from positional arguments, in the same order as the parameters.
    /// </summary>
    private void SetPetDataBase(DsPet _pPet, int grade, int level, int enchantLevel, int expLevel, int exp, bool isEquip, int equipIdx, bool bAcquire, bool isAcquire, bool isDie, int conIdx, int count)
    {
      _pPet.SetGrade(grade);
      _pPet.SetLevel(level);
      _pPet.SetEnchantLevel(enchantLevel);
      _pPet.SetExpLevel(expLevel);
      _pPet.SetExp(exp);
      _pPet.SetIsEquip(isEquip);
      _pPet.SetEquipIndex(equipIdx);
      _pPet.SetAcquire(bAcquire);
      _pPet.SetIsAcquire(isAcquire);
      _pPet.SetIsDie(isDie);
      _pPet.SetContentIndex(conIdx);
      _pPet.SetCount(count);
    }

    /// <summary>
    /// Creates lCount copies of an item with random sockets and stats and appends each new uid to
    /// UidVec. Returns false without creating anything when the item table row is missing.
    /// </summary>
    private bool CreateCharacterDefaultItems(Dictionary<int, DsItem> Items, int lItemIndex, blame_messages.ItemStatus eItemStatus, int lCount, ref List<int> UidVec, Dictionary<MissionType, Dictionary<int, int>> MissionMap, blame_messages.CharacterClass job)
    {
      DsDataTable.ItemDataTable itemInfo = DsDataTable.GetItemDataTable(lItemIndex);
      if (itemInfo == null)
      {
        return false;
      }

      long currTime = CurrentTime();
      for (int i = 0; i < lCount; ++i)
      {
        // The uid is the current item count, so the keys must stay 0 through Count-1; for example
        // three items make the next uid 3.
        int itemUID = Items.Count;
        DsItem pItem = DsItem.Create();
        pItem.SetID(lItemIndex);
        pItem.SetKind(itemInfo.m_lItemKind);
        pItem.SetLevel(1);
        pItem.SetExp(0);
        pItem.SetStatus((int)eItemStatus);

        // Only classes 1 and 2 get an owner set here.
        if (job == (blame_messages.CharacterClass)1 || job == (blame_messages.CharacterClass)2)
          pItem.SetOwner((int)blame_messages.ItemOwner.ITEM_OWNER_ELYSION);

        pItem.SetGetTime(currTime);
        pItem.SetSocketChangeCount(0);
        pItem.SetisNew(true);

        Dictionary<int, int> socketProps = pItem.GetSocketProps();
        int randomJewel = 0;
        List<int> subKind = DsDataTable.GetJewelSubkind();
        int begin = subKind[0];
        int last = subKind[subKind.Count - 1];
        // The socket count is drawn between the table's minimum and maximum, and sockets 0 through
        // socketCount-1 each get a random jewel kind.
        int socketCount = RandomMinMax(itemInfo.m_lSocketCount, itemInfo.m_lSocketCountMax);

        //아이템의 생성된 소켓 갯수만큼 마구잡이로 아이템을 채워준다.
        for (int j = 0; j < socketCount; j++)
        {
          randomJewel = RandomMinMax(begin, last);
          socketProps.Add(j, randomJewel);
        }

        Dictionary<int, double> stats = pItem.GetStats();
        if (itemInfo.m_lItemKind == (int)ItemKind.EQUIP_WEAPON ||
          itemInfo.m_lItemKind == (int)ItemKind.EQUIP_ARMLET)
        {
          #region 강화스탯 랜덤생성
          // Ratios are scaled by 1000 so RandomMinMax can pick an integer, then divided back,
          // which keeps three decimals; for example a range of 1.25 to 1.5 becomes 1250 to 1500,
          // and a pick of 1337 gives 1.337.
          if (itemInfo.m_lItemKind == (int)ItemKind.EQUIP_WEAPON)
          {
            //공격력(Min)
            int nMinMin = (int)(itemInfo.m_fItemAttackMinRatioMin * 1000);
            int nMinMax = (int)(itemInfo.m_fItemAttackMinRatioMax * 1000);
            double randomMin = RandomMinMax(nMinMin, nMinMax);
            double fMin = randomMin / 1000;

            stats.Add((int)StatType.MIN_ATTACK_POWER, fMin);

            //공격력(Max)
            int nMaxMin = (int)(itemInfo.m_fItemAttackMaxRatioMin * 1000);
            int nMaxMax = (int)(itemInfo.m_fItemAttackMaxRatioMax * 1000);
            double randomMax = RandomMinMax(nMaxMin, nMaxMax);
            double fMax = randomMax / 1000;

            stats.Add((int)StatType.MAX_ATTACK_POWER, fMax);

            //방어력
            int nDefMin = (int)(itemInfo.m_fItemDefMaxRatioMin * 1000);
            int nDefMax = (int)(itemInfo.m_fItemDefMaxRatioMax * 1000);
            double randomDef = RandomMinMax(nDefMin, nDefMax);
            double fDef = randomDef / 1000;

            stats.Add((int)StatType.DEF_POWER, fDef);

            //체력
            int nHpMin = (int)(itemInfo.m_fItemHpMaxRatioMin * 1000);
            int nHpMax = (int)(itemInfo.m_fItemHpMaxRatioMax * 1000);
            double randomHp = RandomMinMax(nHpMin, nHpMax);
            double fHp = randomHp / 1000;

            stats.Add((int)StatType.HP_POWER, fHp);
          }
          #endregion

          #region 옵션 세팅
          // Both weapons and armlets get random options when the table names an option id, but
          // only weapons get the rolled base stats.
          if (itemInfo.m_lRandomOptionID != 0)
          {
            Dictionary<int, double> Options = pItem.GetOptions();
            SettingOption(itemInfo.m_lRandomOptionID, itemInfo.m_lOptionCount, Options);
          }
          #endregion
        }
        // The item is stored under its uid, and the uid is also added to the caller's list.
        Items.Add(itemUID, pItem);
        UidVec.Add(itemUID);
      }
      return true;
    }
  }
}
#endregion
