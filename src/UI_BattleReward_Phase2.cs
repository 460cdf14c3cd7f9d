/*
 * Declares an empty MonoBehaviour for reward phase two; it has no behaviour.
 */
using UnityEngine;

public class UI_BattleReward_Phase2 : MonoBehaviour {
	
	
	
}
