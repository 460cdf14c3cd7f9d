// Requests and replies of the game's protocol: pets and pet slots.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class EquipPetSlotRepl : Extensible { }
	public class EquipPetSlotReq : Extensible { }
	public class PetEnchantLevelRepl : Extensible { }
	public class PetEnchantLevelReq : Extensible { }
	public class PetExpLevelUpRepl : Extensible { }
	public class PetExpLevelUpReq : Extensible { }
	public class PetGradeUpRepl : Extensible { }
	public class PetGradeUpReq : Extensible { }
	public class PetSlotLevelUpRepl : Extensible { }
	public class PetSlotLevelUpReq : Extensible { }
	public class PutInPetRepl : Extensible { }
	public class PutInPetReq : Extensible { }
	public class SwapPetSlotSetRepl : Extensible { }
	public class SwapPetSlotSetReq : Extensible { }
	public class UnEquipPetSlotRepl : Extensible { }
	public class UnEquipPetSlotReq : Extensible { }
	public class UsePetRandomBoxRepl : Extensible { }
	public class UsePetRandomBoxReq : Extensible { }
}
