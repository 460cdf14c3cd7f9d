// Namespaces that DsLocalMachine.7.cs and UI_DecompositionResultItem.cs import.
namespace HeroData { }
namespace MessageCommonData { }

namespace blame_messages
{
	public interface IWrapMessage<T> where T : ProtoBuf.IExtensible, new()
	{
		void set_error_code(ErrorCode eValue);
	}

	public enum ErrorCode { NONE = 0 }
	public enum CharacterClass { WARRIOR = 0 }
	public enum StanceType { NORMAL = 0 }
	public enum RewardType { GOLD = 0 }
	public enum PetSlotType { MAIN = 0 }
	public enum DungeonType { DG_DEFAULT = 0 }
	public enum DungeonLevel { }
	public enum DayoftheWeek { DW_SUNDAY = 0 }
	public enum NextStageState { CONTINUE = 0 }
	public enum MissionType { }
	public enum TutorialType { }
	public enum DropType { }
	public enum CostType { }
	public enum RankType { }
	public enum MultiMode { }
	public enum RisenMode { }
	public enum MailExpiryType { }
	public enum MailBoxSource { }
	public enum MailBoxOwn { }
	public enum MailBoxType { }
	public enum MailSource { }
	public enum HotTimeType { }
	public enum ItemStatus { }
	public enum ItemOwner { }
	public enum AttendanceStatus { }
	public enum AttendanceType { }
	public enum MISSION_CLEAR_STATE { }
	public enum StatusEffect { }
	public enum InventoryTapType { }
	public enum ItemMainKind { }
	public enum ItemClassKind { }
	public enum ItemSubKind { }
	public enum ItemKind { }
	public enum Grade { }
	public enum MessageType { }
}
