using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Each job as a player plays it: the start, the Google login with the device's account, a new character, then the
// job's taps and typing; the assertions read what the screens show.
public class JobTests
{
    internal const string Lobby = "UIRoot/Camera/UI_MyLobby/";

    internal static string Play(string account, params string[] job)
    {
        string[] login =
        {
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "type UIRoot/Camera/UI_CharacterSelect/UI_Panel/UI_Center/UI_InputName/Input " + account,
            "click UIRoot/Camera/UI_CharacterSelect/UI_Panel/Bt_Create",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 60",
        };
        return Player.Play(new[] { "--account", account }, login.Concat(job).ToArray());
    }

    // Entering stage 1-1 from the lobby: Adventure, the first stage of chapter 1, Start; a new character's first floor
    // opens with the tutorial's talk, which pauses the stage until it is skipped.
    internal static readonly string[] EnterStage =
    {
        "click " + Lobby + "UI_Buttons/UI_Right/Bt_Advanture", "frames 10",
        "click UIRoot/Camera/UI_NChapter_1/UI_Stage00/Sp_StageOn0", "frames 10",
        "click UIRoot/Camera/UI_StageNewLobby/UI_Buttons/Bt_Start", "frames 100", SkipTalk,
    };
    internal const string SkipTalk = "click UIRoot/Camera/UI_Talk/Lb_Skip";
    internal const string Guide = "click UIRoot/Camera/UI_Tutorial_Effect_Button/spript";
    // Nine slimes later the first floor's tutorial pauses the stage again for its skill lesson: its talk, the guide over
    // the first skill button and the lesson's last talk; the slimes left fall after it and the floor clears.
    internal static readonly string[] SkillLesson = { "frames 400", SkipTalk, Guide, SkipTalk };

    [Fact]
    public void CharacterIsCreatedAndShownInTheLobbyAndTheCharacterScreen()
    {
        string output = Player.Play(new[] { "--account", "merlin" },
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "click UIRoot/Camera/UI_CharacterSelect/UI_Characters/UI_Rotation/UI_Class1", "frames 30",  // a tap on the model
            "type UIRoot/Camera/UI_CharacterSelect/UI_Panel/UI_Center/UI_InputName/Input Merlin",
            "click UIRoot/Camera/UI_CharacterSelect/UI_Panel/Bt_Create", "show",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 30", "show",
            "click " + Lobby + "Tg_SideButtons/UI_Left/UI_Buttons/Bt_SelChar", "frames 30", "show");
        Assert.Contains("UI_PopupTwoButton/Panel/Lb_Message \"<Merlin>\\nCreate a character with this name?\"", output);
        Assert.Contains(Lobby + "UI_CharacterInfo/UI_Icon/Lb_Name \"Merlin\"", output);
        Assert.Contains("UI_CharacterSelect/UI_Panel/UI_Info/UI_Select/UI_Title/Class \"Wizard\"", output);
    }

    [Fact]
    public void LobbyOpensItsScreensAndTheBackKeyAsksToQuit()
    {
        string output = Play("lobbyist", "show", "key back", "show", "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Left",
            "click UIRoot/Camera/UI_TopInfo/Bt_Option", "show");
        Assert.Contains(Lobby + "UI_Buttons/UI_Right/Bt_Advanture/Label \"Adventure\"", output);
        Assert.Contains("UI_Option/Panel/Title/Lb_en \"OPTIONS\"", output);
        Assert.Contains("\"Quit the game?\"", output);
    }

    [Fact]
    public void StageIsFoughtOnAutoUntilItClears()
    {
        // The monsters come to the hero, who fights them on auto up to the first floor's skill lesson; the slimes left fall
        // after it and the result shows (about 150 frames).
        string output = Play("stager", EnterStage.Concat(new[] { "frames 135", "show" }).Concat(SkillLesson).Concat(new[] { "frames 135", "show" }).ToArray());
        Assert.Contains("UI_StageClear/Panel/Lb_name \"stager\"", output);
        Assert.Contains("UI_DamageGroup_NPC/Label", output);
    }

    [Fact]
    public void BossDungeonIsEnteredWithTheTicketFromAStageAndCleared()
    {
        const string Mail = "click UIRoot/Camera/UI_Mail/UI_Table3/ScrollView/Grid/";
        string output = Play("bosser", EnterStage.Concat(SkillLesson).Concat(new[]
        {
            // 1-1 clears and 1-2 opens with the potion tutorial: its talks and the guide over each potion
            "frames 400", SkipTalk, Guide, SkipTalk, Guide, SkipTalk,
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_BossDungeon", "frames 10", "show",
            "click UIRoot/Camera/UI_BossDungeonLobby/UI_Buttons/Bt_Start", "frames 2400", "show",
            // back on floor 2, whose potion tutorial starts over; the rewards are taken from the mail
            "click UIRoot/Camera/UI_ResultBossDungeon/UI_Buttons/Bt_OK", "frames 200", SkipTalk, Guide, SkipTalk, Guide, SkipTalk,
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Mail", "frames 30", "show",
            Mail + "Item_1/Bt_Get", "frames 30", "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10",
            Mail + "Item_0/Bt_Get", "frames 30", "show", "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10",
            "click UIRoot/Camera/UI_Mail/Bt_Close", "frames 30", "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Inventory", "frames 30",
            "click UIRoot/Camera/UI_InventoryItems/UI_Tab/UI_Etc", "frames 10",
            "click UIRoot/Camera/UI_InventoryItems/UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background", "frames 10", "show",
        }).ToArray());
        Assert.Contains("UI_BossDungeonLobby/UI_Goods/Lb_Value \"1\"", output);
        Assert.Contains("UI_BossDungeonLobby/UI_Reward/UI_Reward0/Lb_Name \"Lesser Orichalcon\\n1개  ~ 1개\"", output);
        Assert.Contains("UI_ResultBossDungeon/UI_BossInfo/Lb_Name \"Soul Taker's Lair Lv.1\"", output);
        Assert.Contains("UI_BossDG_HP/UI_BossDG/Lb_BossName \"Soul Taker's Lair\"", output);
        Assert.Contains("UI_BossDG_HP/UI_BossDG/Lb_HPValue \"0 / 2.00a\"", output);  // his HP falls to 0 under the hero's hits
        Assert.Contains("UI_ResultBossDungeon/UI_Reward/UI_Reward0/Lb_Name \"Lesser Orichalconx1\"", output);
        Assert.Contains("UI_ResultBossDungeon/UI_Ticket/Lb_TicketValue \"0개\"", output);
        Assert.Contains("UI_Mail/UI_Table3/ScrollView/Grid/Item_1/Lb_Info \"Received 하급 오리하르콘 x1개\"", output);
        Assert.Matches("UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt \"[12] Immortal Stones\"", output);  // the count is the server's roll
        Assert.Contains("UI_JewelEtcPopup/Sp_Name/Lb_Name \"Lesser Orichalcon\"", output);
        Assert.Contains("UI_JewelEtcPopup/Sp_MatItem/Lb_Count \"x1\"", output);
    }

    [Fact]
    public void InventoryEquipsSellsAndRefusesToSellALockedItem()
    {
        const string Items = "UIRoot/Camera/UI_InventoryItems/";
        const string First = Items + "UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background";
        string output = Play("itemer",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Inventory", "frames 10",
            "click " + First, "frames 10", "click UIRoot/Camera/UI_ItemPopup/UI_Buttons/Bt_Equip", "frames 10",
            "click " + First, "frames 10", "click UIRoot/Camera/UI_ItemPopup/UI_Buttons/Bt_Sell", "frames 10", "show",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center", "frames 10",
            "click " + Items + "UI_Tab/UI_Jewel", "frames 5", "click " + First, "frames 10",
            "click UIRoot/Camera/UI_JewelEtcPopup/UI_Buttons/Bt_Lock", "frames 10",
            "click UIRoot/Camera/UI_JewelEtcPopup/Bt_Close", "frames 10",
            "click " + Items + "Bt_Sell", "frames 5", "click " + First, "frames 10", "show");
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"Items sold.\\n100 Gold\"", output);
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"Locked items cannot be sold.\"", output);
    }

    [Fact]
    public void BlacksmithDecomposesAnItemAndEnchantsWithItsMaterial()
    {
        const string Smith = "UIRoot/Camera/UI_BlacksmithShop/";
        const string High = Smith + "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_";
        string output = Play("smith",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Smithy", "frames 10",
            "click " + Smith + "UI_MainMenu/Bt_Menu_Decomposition", "frames 10",
            "click " + Smith + "UI_Blacksmith_Equipments/UI_Blacksmith_InventoryItems/UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background", "frames 10",
            "click " + Smith + "UI_Decomposition/UI_Decomposition_Menu/Bt_Decomposition", "frames 30", "show",
            "click " + Smith + "UI_Decomposition/UI_Title/Bt_Back", "frames 10",
            "click " + Smith + "UI_MainMenu/Bt_Menu_Enchant", "frames 10",
            "click " + Smith + "UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots/UI_Equipments/UI_Slot/Sp_Slot6/Bt_Item", "frames 10",
            "click " + High + "Middle", "click " + High + "High", "click " + High + "Highest", "frames 10",
            "click " + Smith + "UI_Enchant/UI_Enchant_Menu/Bt_Enchant", "frames 60", "show");
        Assert.Contains("UI_Decomposition_Menu/UI_Result/UI_Materials/UI_Slot/Lb_MatName", output);
        Assert.Contains(Smith + "UI_Enchant/UI_Result/Lb_Text", output);  // success or failure is the game's roll
    }

    // An item chosen for decomposition and left by the back button is not chosen when the screen opens again: Decompose
    // then sends nothing and the item stays.
    [Fact]
    public void BlacksmithDecomposesNothingAfterTheScreenIsLeftAndOpenedAgain()
    {
        const string Smith = "UIRoot/Camera/UI_BlacksmithShop/";
        string output = Play("resmelter",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Smithy", "frames 10",
            "click " + Smith + "UI_MainMenu/Bt_Menu_Decomposition", "frames 10",
            "click " + Smith + "UI_Blacksmith_Equipments/UI_Blacksmith_InventoryItems/UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background", "frames 10",
            "click " + Smith + "UI_Decomposition/UI_Title/Bt_Back", "frames 10",
            "click " + Smith + "UI_MainMenu/Bt_Menu_Decomposition", "frames 10",
            "click " + Smith + "UI_Decomposition/UI_Decomposition_Menu/Bt_Decomposition", "frames 40", "show");
        Assert.DoesNotContain("UI_Result/UI_Materials/UI_Slot/Lb_MatName", output);
        Assert.Contains("Row0/UI_Inventory_Content0/UI_ItemInfo/Bt_Lock", output);
    }

    // An etc item that is not an orichalcon (the sign-up mail's Enchant Stone) in the bag: the enchant screen counts the
    // orichalcons beside it, and the enchant is sent with the orichalcon used.
    [Fact]
    public void BlacksmithEnchantsWithAnotherEtcItemInTheBag()
    {
        LocalServer save = LocalServer.Playing("stoner");
        var stone = syraVex.DsBaseMaterial.Create();
        stone.SetIndex(1201);
        stone.SetCount(1);
        save.Hero.FetchBaseMaterials().Add(0, stone);
        save.Give(10002);
        LocalDBManager.instance.SaveAccount(save.Account);
        const string Smith = "UIRoot/Camera/UI_BlacksmithShop/";
        string output = Player.PlayIn(UnityEngine.EngineLoop.persistentDataPath, new[] { "--account", "stoner" },
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Smithy", "frames 10", "click " + Smith + "UI_MainMenu/Bt_Menu_Enchant", "frames 10",
            "click " + Smith + "UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots/UI_Equipments/UI_Slot/Sp_Slot6/Bt_Item", "frames 10", "show",
            "click " + Smith + "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle", "frames 10",
            "click " + Smith + "UI_Enchant/UI_Enchant_Menu/Bt_Enchant", "frames 60", "show");
        Assert.Contains(Smith + "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle/Lb_Count \"1\"", output);
        Assert.Contains(Smith + "UI_Enchant/UI_Result/Lb_Text", output);
    }

    // A save whose enchant tutorial (and its ore) was taken before this start, as after a first enchant and a restart:
    // the blacksmith of stage 1-1, where the floor's tutorial runs, registers the shield and enchants it.
    [Fact]
    public void BlacksmithEnchantsInAStageAfterARestart()
    {
        LocalServer save = LocalServer.Playing("resmith");
        save.Call<syraVex.JalvaLor.SetFinishTutorialRepl>("OnSetFinishTutorial", new syraVex.JalvaLor.SetFinishTutorialReq { type = blame_messages.TutorialType.ITEM_ENCHANT });
        const string Smith = "UIRoot/Camera/UI_BlacksmithShop/";
        string output = Player.PlayIn(UnityEngine.EngineLoop.persistentDataPath, new[] { "--account", "resmith" },
            new[] { "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60" }.Concat(EnterStage).Concat(new[]
        {
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Blacksmith", "frames 10",
            "click " + Smith + "UI_MainMenu/Bt_Menu_Enchant", "frames 10",
            "click " + Smith + "UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots/UI_Equipments/UI_Slot/Sp_Slot7/Bt_Item", "frames 10",
            "click " + Smith + "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle", "frames 10",
            "click " + Smith + "UI_Enchant/UI_Enchant_Menu/Bt_Enchant", "frames 60", "show",
        }).ToArray());
        Assert.Contains(Smith + "UI_Enchant/UI_Result/UI_Item/UI_Icon/Lb_Name \"Training Shield \\n (Normal)\"", output);
        Assert.Contains(Smith + "UI_Enchant/UI_Result/Lb_Text", output);  // success or failure is the game's roll
    }

    [Fact]
    public void SkillIsEquippedToASlotAndStaysEquipped()
    {
        const string Skill = "UIRoot/Camera/UI_Skill/";
        string output = Play("skiller", EnterStage.Concat(new[]
        {
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Skill", "frames 10",
            "click " + Skill + "UI_Table/ScrollView/Grid/Slot1", "frames 5",
            "click " + Skill + "UI_Buttons/Bt_Insert", "frames 10",
            "click UIRoot/Camera/UI_Skill_Equip/UI_Table/ScrollView/Grid/Slot4", "frames 5",
            "click UIRoot/Camera/UI_Skill_Equip/Sp_Equiped/Bt_Slot0", "frames 5",
            "click UIRoot/Camera/UI_Skill_Equip/UI_Buttons/Bt_Close", "frames 5",
            "click " + Skill + "UI_Buttons/Bt_Close", "frames 10",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Skill", "frames 10", "show",
        }).ToArray());
        Assert.Contains(Skill + "UI_Table/ScrollView/Grid/Slot4/Lb_Name \"Earth Breaker\"", output);
        Assert.Contains(Skill + "UI_Table/ScrollView/Grid/Slot4/UI_State0/Lb_State \"Equipped\"", output);
    }

    // The shop's tabs sell for gold and gems: a potion, gold that comes by mail; an unpaid real-money product grants
    // nothing (the gems end at 100 - 10); the package and fixed-price tabs and the immortality shop list their goods.
    [Fact]
    public void ShopSellsForGoldAndGemsAndGrantsNothingForAnUnpaidRealMoneyProduct()
    {
        const string Shop = "UIRoot/Camera/UI_Shop/Panel/";
        const string Package = Shop + "UI_ScrollView/Table2/ScrollView/UIGrid/PkgContents0/";
        string output = Play("shopper", EnterStage.Concat(new[]
        {
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Shop", "frames 30", "click " + Shop + "UI_Tab/Tg_Tab1",
            "click " + Shop + "UI_ScrollView/Table1/ScrollView/UIGrid/ShopContents0/Bt_Buy", "frames 30", "show",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center", "click " + Shop + "UI_Tab/Tg_Tab3",
            "click " + Shop + "UI_ScrollView/Table3/ScrollView/UIGrid/ShopContents0/Bt_Buy", "frames 30",
            "click " + Shop + "UI_Tab/Tg_Tab2", "show", "click " + Shop + "UI_Tab/Tg_Tab3",
            "click " + Shop + "UI_ScrollView/Table3/ScrollView/UIGrid/ShopContents1/Bt_Buy", "frames 30",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center", "click " + Shop + "UI_Tab/Tg_Tab5", "show",
            "click UIRoot/Camera/UI_Shop/Bt_Close", "frames 30", "show",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Mail", "frames 30", "show",
            "click UIRoot/Camera/UI_Mail/UI_Table2/ScrollView/Grid/Item_0/Bt_Get", "frames 30", "show",
            "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10", "click UIRoot/Camera/UI_Mail/Bt_Close", "frames 30",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_ImmortalityShop", "frames 30", "show",
        }).ToArray());
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"Purchase complete.\"", output);
        Assert.Contains(Package + "ItemGroup/Label \"5,000 gold, 500 coins and five healing potions.\"", output);
        Assert.Contains(Shop + "UI_ScrollView/Table5/ScrollView/UIGrid/FixedPriceContents/Lb_name \"Power Boost\"", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Gold/Label \"800\"", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Cash/Label \"90\"", output);
        Assert.Contains("UI_Mail/UI_Table2/ScrollView/Grid/Item_0/Lb_Info \"Received 1.00a Gold\"", output);
        Assert.Contains("UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt \"1.00a Gold\"", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Gold/Label \"1.80a\"", output);
        Assert.Contains("UI_ImmortalityShop/UI_DisplayItems/Sv_Tab0/Table/1001/Lb_Name \"Gold Chest\"", output);
    }

    // A save prepared with an enchant stone (none drops this early): the account's gems pay for a summon egg, the draw
    // shows its card and ends back at the summons; the Fairy is enchanted (its stats before and after follow the
    // enchant, the gold is paid) and placed in the main team.
    [Fact]
    public void SummonIsDrawnEnchantedAndPlacedInTheTeam()
    {
        LocalServer save = LocalServer.Playing("summoner");
        save.Hero.SetEnchantStone(1);
        LocalDBManager.instance.SaveAccount(save.Account);
        const string Info = "UIRoot/Camera/UI_Summon/UI_SummonInfo/";
        const string Enchant = Info + "Summon_EnchantTab/EnchantLevelInfo/";
        string output = Player.PlayIn(UnityEngine.EngineLoop.persistentDataPath, new[] { "--account", "summoner" },
            new[] { "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60" }.Concat(EnterStage).Concat(new[]
        {
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Shop", "frames 30", "click UIRoot/Camera/UI_Shop/Panel/UI_Tab/Tg_Tab4",
            "click UIRoot/Camera/UI_Shop/Panel/UI_ScrollView/Table4/ScrollView/UIGrid/GachaContents2/Bt_Buy", "frames 120", "show",
            "click UIRoot/Camera/UI_Shop/UI_Gacha/Button_SummonMenu", "frames 30", "show",
            "click " + Info + "UI_Tab/UI_EnchantTab", "frames 10", "show",
            "click " + Info + "Tab_SetButton/Bt_EnchantLevelUp/Bt_BackGround", "frames 30", "show",
            "click " + Info + "UI_Tab/UI_TeamManagement", "frames 10",
            "click " + Info + "SummonSlotInfo_scroolView/Scroll View/GridContents/Summon_Slot (0)/Bt_Background", "frames 10",
            "click " + Info + "TeamGroupSlot/MainSlotGroup_0/Sp_Slot (0)/BackGround", "frames 30", "show",
        }).ToArray());
        Assert.Contains("UI_Gacha/SummonCards/", output);
        Assert.Contains("UI_Shop/UI_Gacha/Button_SummonMenu [button]", output);
        Assert.Contains(Info + "Summon_DetailInfoTab/SummonLevelInfo/Exp_GageBackund/Lb_Piece \"0 / 100 (0.00%)\"", output);
        Assert.Contains(Enchant + "AfterLevelInfo/Hp/Lb_Hp \"111\"", output);
        Assert.Contains(Enchant + "NowLevelInfo/Hp/Lb_Hp \"111\"", output);
        Assert.Contains(Info + "Summon_EnchantTab/RequireGold/RequireEnchantGold/Lb_EnchantGoldCost \"120 / 890\"", output);
        Assert.Contains(Info + "TeamGroupSlot/MainSlotGroup_0/Sp_Slot (0)/SummonInfo/Lb_EnchantLevel \"  + 1\"", output);
    }

    [Fact]
    public void CompletedMissionIsClaimedForItsReward()
    {
        string output = Play("missioner", EnterStage.Concat(new[]
        {
            "frames 50", "click UIRoot/Camera/UI_Menu/Panel/Bt_Show", "frames 30",
            "click UIRoot/Camera/UI_Menu/Panel/UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/Bt_Menu3", "frames 30",
            "click UIRoot/Camera/UI_Mission/Panel/UI_Tab/Tg_1", "frames 10",
            "click UIRoot/Camera/UI_Mission/Panel/UI_ScrollView/UI_Normal/Tb_Normal/ScrollView/Grid/Item_0/Bt_ButtonCommon",
            "frames 30", "show",
        }).ToArray());
        Assert.Contains("UI_MissionReward/Panel/RewardPopup/Lb_RewardTxt \"You received Gold x100.\"", output);
        // The same mission from the lobby's Missions button.
        output = Play("lobbymissioner",
            "click " + Lobby + "Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement", "frames 30",
            "click UIRoot/Camera/UI_Mission/Panel/UI_Tab/Tg_1", "frames 10",
            "click UIRoot/Camera/UI_Mission/Panel/UI_ScrollView/UI_Normal/Tb_Normal/ScrollView/Grid/Item_0/Bt_ButtonCommon",
            "frames 30", "show");
        Assert.Contains("UI_MissionReward/Panel/RewardPopup/Lb_RewardTxt \"You received Gold x100.\"", output);
        Assert.Contains("Tb_Normal/ScrollView/Grid/Item_0/Lb_MissionName \"First Steps\"", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Gold/Label \"1.10a\"", output);  // 1,000 and the mission's 100
    }

    [Fact]
    public void AttendanceIsCheckedInAndItsRewardArrivesByMail()
    {
        string output = Play("attender", EnterStage.Concat(new[]
        {
            "frames 50", "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Event", "frames 30",
            "click UIRoot/Camera/UI_Event/Go_RunningAttend/Go_AttendSelectReward/Bt_Reward/Bt_RewarButton", "frames 30", "show",
            "click UIRoot/Camera/UI_Event/Go_BackGround/Bt_Back", "frames 10",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Mail", "frames 30", "show",
        }).ToArray());
        Assert.Contains("Bt_Reward/Lb_AttendReward \"Checked In\"", output);
        Assert.Contains("UI_Mail/UI_Table2/ScrollView/Grid/Item_0/Lb_Info \"Received 500 Gold\"", output);
    }

    // The lobby's attendance screen opens on the day's number from 1 (the lobby's Attendance button passes the stored
    // count); no reply of the local server sets that count, so the screen is opened here as the lobby opens it.
    // Day 7 is today's card (the seventh, shown in the detail) of the first week, and the last day of the four-week
    // table is in the fourth week.
    [Fact]
    public void AttendanceScreenShowsTheLastDayOfAWeekInThatWeek()
    {
        foreach (var (day, week) in new[] { (7, "1"), (28, "4") })
        {
            var screen = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/Prefabs/UI_AttendNew"));
            screen.GetComponent<UI_AttendNew>().Init(day);
            Assert.Equal(week, screen.transform.Find("week_lable/num_weekIdx").GetComponent<UILabel>().text);
            Assert.Equal("7", screen.transform.Find("receive_item_slot/banner/count").GetComponent<UILabel>().text);
            Assert.Equal("Day " + day + " reward", screen.transform.Find("receive_item_slot/item_info/info_itemDetail").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void MailIsReceivedIntoTheAccount()
    {
        const string First = "UIRoot/Camera/UI_InventoryItems/UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background";
        string output = Play("mailer", EnterStage.Concat(SkillLesson).Concat(new[]
        {
            // the first floor clears soon after its skill lesson: the mail is read on floor 2, after its potion tutorial
            "frames 400", SkipTalk, Guide, SkipTalk, Guide, SkipTalk,
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Mail", "frames 30", "show",
            "click UIRoot/Camera/UI_Mail/UI_Tab/Tg_Tab3", "click UIRoot/Camera/UI_Mail/Bt_GetAll", "frames 30", "show",
            "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10", "click UIRoot/Camera/UI_Mail/Bt_Close", "frames 30", "show",
            // take-all on the items tab: the sign-up's two materials and its equipment go into the inventory
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Mail", "frames 30", "click UIRoot/Camera/UI_Mail/UI_Tab/Tg_Tab2",
            "click UIRoot/Camera/UI_Mail/Bt_GetAll", "frames 30", "show", "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10",
            "click UIRoot/Camera/UI_Mail/Bt_Close", "frames 30",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Inventory", "frames 30",
            "click UIRoot/Camera/UI_InventoryItems/UI_Tab/UI_Defence", "frames 10", "click " + First, "frames 10", "show",
            "click UIRoot/Camera/UI_ItemPopup/Bt_Close", "frames 10", "click UIRoot/Camera/UI_InventoryItems/UI_Tab/UI_Etc", "frames 10", "show",
        }).ToArray());
        Assert.Contains("UI_Mail/UI_Table3/ScrollView/Grid/Item_0/Lb_Info \"Received 10.0a Gems\"", output);
        Assert.Contains("UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt \"10.0a Gems\"", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Cash/Label \"10.1a\"", output);
        // Take-all on the shown tab took its mail only: the third mail of the items tab is still listed after it.
        Assert.Single(Regex.Matches(output, "UI_Table3/ScrollView/Grid/Item_0/Lb_Info"));
        Assert.Equal(2, Regex.Matches(output, "UI_Table2/ScrollView/Grid/Item_2/Lb_Name").Count);
        // Take-all on the items tab took its three mails (none is listed after it) and credited them.
        Assert.Equal(2, Regex.Matches(output, "UI_Table2/ScrollView/Grid/Item_0/Lb_Name").Count);
        Assert.Contains("UI_ItemPopup/Sp_Name/Lb_Name \"Nightmare Mask\"", output);
        Assert.Contains("Row0/UI_Inventory_Content0/UI_MaterialInfo/Lb_Number \"x1\"", output);
        Assert.Contains("Row0/UI_Inventory_Content1/UI_MaterialInfo/Lb_Number \"x1\"", output);
    }

    // The coupon server is not there: the game reports the network error and runs on.
    [Fact]
    public void CouponWithNoServerIsAnsweredWithANetworkError()
    {
        string output = Play("couponer",
            "click UIRoot/Camera/UI_TopInfo/Bt_Option", "frames 30", "click UIRoot/Camera/UI_Option/Panel/Bt_Coupon", "frames 30",
            "type UIRoot/Camera/UI_Coupon/Panel/UI_Input/Input ABCD-1234",
            "click UIRoot/Camera/UI_Coupon/Panel/UI_Input/Bt_Ok", "frames 100", "show");
        Assert.Contains("A network error occurred.", output);
    }

    // The ranking comes from the game's ranking web server (its stand-in on this machine) with the player in it.
    [Fact]
    public void RankingListsThePlayer()
    {
        string output = Play("ranker", EnterStage.Concat(new[]
        {
            "frames 50", "click UIRoot/Camera/UI_Menu/Panel/Bt_Show", "frames 30",
            "click UIRoot/Camera/UI_Menu/Panel/UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/Bt_Menu2", "frames 60", "show",
        }).ToArray());
        Assert.Contains("UI_Ranking/Panel/UI_MyGradeRank/Tb_MyGradeRank/ScrollView/Grid/Item_0/Lb_name \"ranker\"", output);
        Assert.Contains("UI_Ranking/Panel/MyInfo/Lb_Myrank \"1.\"", output);
    }

    // The menu's save asks first; after a cancel, the save asked again uploads the save data to the save server.
    [Fact]
    public void MenuSaveIsAskedAgainAfterACancelAndSaves()
    {
        const string Save = "click UIRoot/Camera/UI_Menu/Panel/UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/Bt_Menu7";
        string output = Play("saver", EnterStage.Concat(new[]
        {
            "frames 50", "click UIRoot/Camera/UI_Menu/Panel/Bt_Show", "frames 30", Save, "frames 10",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Left", "frames 10", Save, "frames 10",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 60", "show",
        }).ToArray());
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"Saved.\"", output);
    }

    // The friend screen opens with no friends, and a search for one's own character is refused.
    [Fact]
    public void FriendSearchRefusesOnesOwnCharacter()
    {
        const string Search = "UIRoot/Camera/UI_Friend/Sp_SearchFriend/UI_Right/Sp_Search/";
        string output = Play("befriender",
            "click " + Lobby + "Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend", "frames 60", "show",
            "click UIRoot/Camera/UI_Friend/UI_Tab/Tg_Tab2", "frames 10", "type " + Search + "InputField befriender",
            "click " + Search + "Bt_Search", "frames 30", "show");
        Assert.Contains("UI_Friend/Sp_GameFriend/Sp_NotExist/Label \"No friends yet\"", output);
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"내 계정의 캐릭터는 검색할 수 없습니다.\"", output);
    }

    // Stages give exp until the character reaches level 2 (on floor 3, the floors moving on by themselves past floor 2's
    // potion tutorial); the level-up's skill point raises a skill.
    [Fact]
    public void CharacterLevelsUpAndSpendsItsSkillPointOnASkill()
    {
        var lines = new System.Collections.Generic.List<string>(EnterStage);
        lines.AddRange(SkillLesson);
        lines.AddRange(new[]
        {
            "frames 400", SkipTalk, Guide, SkipTalk, Guide, SkipTalk, "frames 2400",
            "click UIRoot/Camera/UI_InGamePause/Bt_Pause", "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 60",
        });
        lines.AddRange(new[] { "click UIRoot/Camera/UI_BackButton/Bt_Back", "frames 10", "show" });
        lines.AddRange(EnterStage);
        lines.AddRange(new[]
        {
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Skill", "frames 10",
            "click UIRoot/Camera/UI_Skill/UI_Table/ScrollView/Grid/Slot1", "frames 5",
            "click UIRoot/Camera/UI_Skill/Sp_Stats/Tg_Stat0/Sp_Value/bt_Plus", "frames 5", "show",
        });
        string output = Play("leveller", lines.ToArray());
        Assert.Contains(Lobby + "UI_CharacterInfo/UI_Icon/Lb_Level_Value \"2\"", output);
        Assert.Contains("UI_Skill/Sp_Stats/Tg_Stat0/Sp_Value/Lb \"1/5\"", output);
    }

    // Chat goes to the remote chat server, which is never reached: the window opens on its total tab, an empty send does
    // nothing and a message is refused; the filter keeps a toggle switched off, and the whisper tab shows its layer.
    [Fact]
    public void ChatWindowShowsItsTabsKeepsItsFilterAndRefusesAMessageWithNoChatServer()
    {
        const string Chat = "UIRoot/Camera/UI_Chat/", Total = Chat + "UI_Layer/Sp_Total/", Option = "UIRoot/Camera/UI_Chat_Option/";
        string output = Play("chatter",
            "click UIRoot/Camera/UI_TopInfo/Bt_Chatting", "frames 10", "click " + Total + "Bt_Send", "frames 5", "show",
            "type " + Total + "Input Hello everyone", "click " + Total + "Bt_Send", "frames 5", "show",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center", "click " + Total + "Bt_Option", "frames 5",
            "click " + Option + "UI_Option/Tg_Whisper", "click " + Option + "Bt_Close", "frames 5",
            "click " + Total + "Bt_Option", "frames 5", "show", "click " + Option + "Bt_Close",
            "click " + Chat + "UI_Tab/Tg_Whisper", "frames 5", "show", "click " + Chat + "Bt_Close", "frames 5", "show");
        Assert.Contains(Chat + "Sp_Channel/Label \"Ch. \"", output);
        Assert.Single(Regex.Matches(output, Regex.Escape("UI_PopupOneButton/Panel/Lb_Message \"메세지 전송 실패\"")));
        Assert.Contains(Option + "UI_Option/Tg_Whisper [toggle off]", output);
        Assert.Equal(3, Regex.Matches(output, Regex.Escape(Total + "Bt_Option [button]")).Count);
        Assert.Contains(Chat + "UI_Layer/Sp_Whisper/Bt_Send [button]", output);
        Assert.Equal(4, Regex.Matches(output, Regex.Escape(Chat + "Bt_Close [button]")).Count);
        Assert.DoesNotContain("Exception", Player.Log);
    }
}
