/*
 * Routes low-energy-mode events to registered handlers. A static two-level table maps each listed
 * mode and each event kind to one handler that takes a state. SetFunc fills all four slots of a
 * mode at once. SetState, Update, UpdateTouch and AppPause are extension methods that pass through
 * CallFunc, which looks up the slot and invokes it. Until SetFunc runs for a mode, every slot is
 * null and these calls do nothing.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

public static class LowEnergyModeFunc
{
    /// <summary>
    /// Only HIGH and INNER_ON have entries, so any other mode makes SetFunc or CallFunc throw
    /// KeyNotFoundException. Every slot starts null.
    /// </summary>
    static Dictionary<ELowEnergyMode, Dictionary<ELowEnergyModeFunc, Action<ELowEnergyModeState>>> s_dicLowEnergyModeFuncMap = new Dictionary<ELowEnergyMode, Dictionary<ELowEnergyModeFunc, Action<ELowEnergyModeState>>>()
    {
        { ELowEnergyMode.HIGH, new Dictionary<ELowEnergyModeFunc, Action<ELowEnergyModeState>>() { { ELowEnergyModeFunc.SETSTATE, null }, { ELowEnergyModeFunc.UPDATE, null }, { ELowEnergyModeFunc.UPDATE_TOUCH, null }, { ELowEnergyModeFunc.APP_PAUSE, null } } },
        { ELowEnergyMode.INNER_ON, new Dictionary<ELowEnergyModeFunc, Action<ELowEnergyModeState>>() { { ELowEnergyModeFunc.SETSTATE, null }, { ELowEnergyModeFunc.UPDATE, null }, { ELowEnergyModeFunc.UPDATE_TOUCH, null }, { ELowEnergyModeFunc.APP_PAUSE, null } } },
    };

    public static void SetFunc(ELowEnergyMode eLowEnergyMode, Action<ELowEnergyModeState> funcSetState, Action<ELowEnergyModeState> funcUpdate, Action<ELowEnergyModeState> funcUpdateTouch, Action<ELowEnergyModeState> funcAppPause)
    {
        // Each call replaces all four handlers of the mode. Passing null clears a slot, so
        // changing only the update handler still means passing the other three again.
        s_dicLowEnergyModeFuncMap[eLowEnergyMode][ELowEnergyModeFunc.SETSTATE] = funcSetState;
        s_dicLowEnergyModeFuncMap[eLowEnergyMode][ELowEnergyModeFunc.UPDATE] = funcUpdate;
        s_dicLowEnergyModeFuncMap[eLowEnergyMode][ELowEnergyModeFunc.UPDATE_TOUCH] = funcUpdateTouch;
        s_dicLowEnergyModeFuncMap[eLowEnergyMode][ELowEnergyModeFunc.APP_PAUSE] = funcAppPause;
    }

    public static void SetState(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
    {
        CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.SETSTATE);
    }

    public static void Update(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
    {
        CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.UPDATE);
    }

    public static void UpdateTouch(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
    {
        CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.UPDATE_TOUCH);
    }

    public static void AppPause(this ELowEnergyMode eLowEnergyMode, ELowEnergyModeState eLowEnergyModeState)
    {
        CallFunc(eLowEnergyMode, eLowEnergyModeState, ELowEnergyModeFunc.APP_PAUSE);
    }

    //------------------------------------------------------------------------------------------------

    static void CallFunc(ELowEnergyMode _eLowEnergyMode, ELowEnergyModeState _eLowEnergyModeState, ELowEnergyModeFunc _eLowEnergyModeFunc)
    {
        // The mode lookup comes first and throws for an unlisted mode. The inner lookup cannot
        // miss, because every listed mode holds all four event keys.
        Dictionary<ELowEnergyModeFunc, Action<ELowEnergyModeState>> dicLowEnergyModeFuncMap = s_dicLowEnergyModeFuncMap[_eLowEnergyMode];

        Action<ELowEnergyModeState> funcCurrent = dicLowEnergyModeFuncMap[_eLowEnergyModeFunc];
        // A null slot is skipped silently, which is how unregistered events become no-ops.
        if (funcCurrent != null) funcCurrent(_eLowEnergyModeState);
    }
}
