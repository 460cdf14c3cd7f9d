/*
 * Declares an empty UI component deriving from BaseUIComponent with no members of its own.
 */
using UnityEngine;

public class UI_WeeklyRewardInfo : BaseUIComponent
{
}
