/*
 * Holds an account record whose ID and account ID strings are read and set through accessors;
 * every field starts as an empty string.
 */
using UnityEngine;
namespace syraVex
{
    [System.Serializable]
    public class DsPlatFormAccount {
        private string col__ObjectId_ = string.Empty;
        private string col_ID = string.Empty;//ds에서 사용하는 id
        /// <summary>
        /// No accessor in this class reads or writes this field.
        /// </summary>
        private string col_Account_Account = string.Empty;
        private string col_AccountID = string.Empty;
        private string col__tag = string.Empty;

        public DsPlatFormAccount()
		{
		}

        public string GetID()
        {
             return col_ID;
        }
        public void SetID(string strValue)       {
             col_ID = strValue;
        }
        
        public string GetAccountID()
        {
             return col_AccountID;
        }
        public void SetAccountID(string strValue)       {
             col_AccountID = strValue;
        }
    }
}
