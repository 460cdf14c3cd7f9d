/*
 * Builds a LeaderSlot or a MemberSlot for the given slot type, hiding its highlight first; any
 * other type returns null, with the highlight already hidden.
 */
using UnityEngine;

public static class PartySlotFactory
{
    public static PartySlot Create(EPartySlotType ePartySlotType, UISprite kPotrait, GameObject kHighlightObject)
    {
        PartySlot kPartySlot = null;

        kHighlightObject.SetActive(false);

        switch(ePartySlotType)
        {
            case EPartySlotType.LEADER:
                kPartySlot = new LeaderSlot(kPotrait, kHighlightObject);
                break;
            case EPartySlotType.MEMBER:
                kPartySlot = new MemberSlot(kPotrait, kHighlightObject);
                break;
        }

        return kPartySlot;
    }
}
