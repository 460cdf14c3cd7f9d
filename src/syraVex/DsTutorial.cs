/*
 * Holds a single tutorial completion flag that stays false until SetIsComplete(true) is called;
 * Create returns a new incomplete record.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsTutorial
    {
        /// <summary>
        /// Stored as a bool, so the 1 and 0 in the field comment correspond to true and false.
        /// </summary>
        private bool col_IsComplete;            //튜토리얼 다끝낫으면 1, 아직 남았으면 0
        public DsTutorial()
        {
        }
        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        public bool GetIsComplete()
        {
            return col_IsComplete;
        }

        public void SetIsComplete(bool bValue)
        {
            col_IsComplete = bValue;
        }

        public static DsTutorial Create() { return new DsTutorial(); }
    }
}
