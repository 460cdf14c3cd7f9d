/*
 * Holds update and store settings for the game as a lazily created singleton. These settings
 * include the update mode, popup text, store and review URLs, market and carrier IDs, game version
 * and a list of versioned data files. Members are plain get/set storage. Initialize only resets
 * the carrier ID to the Android value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using ObteVex;
using LitJson;

public class VersionManager : IxbeTra
{
	#region Types
	public enum eUPDATE_TYPE
	{
		OFF = 0,				// 업데이트 없음
		OPTIONAL_UPDATE,		// 선택적 업데이트
		FORCE_UPDATE			// 강제 업데이트
	}

	public enum eDATA_TYPE
	{
		NONE = 0,
		CHARACTER,
		COSTUME,
		EFFECT,
		MAP,
		SOUND,
		Data,
		MAX
	}

	/// <summary>
	/// Describes one downloadable data file: its version, category and file name. Defaults are 0,
	/// NONE and empty.
	/// </summary>
	public class FileInfo
	{
		private int m_nDataVersion = 0;
		private eDATA_TYPE m_eDataType = eDATA_TYPE.NONE;
		private string m_strDataFileName = string.Empty;

		public int nDataVersion
		{
			get { return m_nDataVersion; }
			set { m_nDataVersion = value; }
		}
		
		public eDATA_TYPE eDataType
		{
			get { return m_eDataType; }
			set { m_eDataType = value; }
		}

		public string strDataFileName
		{
			get { return m_strDataFileName; }
			set { m_strDataFileName = value; }
		}
	}
	#endregion

	#region Constants
	private const int CARRIER_ANDROID_ID = 31;
	private const int CARRIER_APPLE_ID = 30;
	#endregion

	#region Variables
	/// <summary>
	/// VersionManager 인스턴스
	/// </summary>
	private static VersionManager m_Instance = null;
    #endregion

    #region Properties
    /// <summary>
    /// VersionManager 인스턴스를 반환한다.
    /// </summary>
    public static VersionManager instance
    {
        get
        {
            // The (object) cast tests for a truly null reference. The plain == also treats a
            // destroyed Unity component as null, so a destroyed instance is recreated while
            // MainManager exists.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    // With MainManager present, the instance is added as a component to the object
                    // CreateManager returns. Otherwise it is constructed directly.
                    m_Instance = CreateManager(typeof(VersionManager).Name).AddComponent<VersionManager>();                    
                }
                else
                {
                    m_Instance = new VersionManager();
                }
            }
            return m_Instance;
        }
    }
	#endregion

	/// <summary>
	/// 생성자 
	/// </summary>
	public VersionManager()
	{
		
	}

	private int m_nMarketID = 0;
	public int nMarketID { get { return m_nMarketID; } set { m_nMarketID = value; } }

	private eUPDATE_TYPE m_eUpdateType = eUPDATE_TYPE.OFF;
	public eUPDATE_TYPE eUpdateType { get { return m_eUpdateType; } set { m_eUpdateType = value; } }

	private string m_strPopupText = string.Empty;
	public string strPopupText { get { return m_strPopupText; } set { m_strPopupText = value; } }

	private string m_strUpdateURL = string.Empty;
	public string strUpdateURL { get { return m_strUpdateURL; } set { m_strUpdateURL = value; } }

	private string m_strReviewURL = string.Empty;
	public string strReviewURL { get { return m_strReviewURL; } set { m_strReviewURL = value; } }

	private string m_strSecretKey = string.Empty;
	public string strSecretKey { get { return m_strSecretKey; } set { m_strSecretKey = value; } }

	/// <summary>
	/// Read from VersionInfo.version when the instance is constructed, and changeable afterwards.
	/// </summary>
	private string m_strGameVersion = VersionInfo.version;
	public string strGameVersion { get { return m_strGameVersion; } set { m_strGameVersion = value; } }

	private List<FileInfo> m_listFileInfo = new List<FileInfo>();
	public List<FileInfo> GetListFileInfo() { return m_listFileInfo; }
	/// <summary>
	/// Stores the caller's list reference, not a copy, so later changes to that list show up here.
	/// </summary>
	public void SetListFileInfo(List<FileInfo> listFileInfo) { m_listFileInfo = listFileInfo; }

	private int m_nCarrierID = CARRIER_ANDROID_ID;
	public int nCarrierID { get { return m_nCarrierID; } set { m_nCarrierID = value; } }

    public override void Initialize()
    {
        m_nCarrierID = CARRIER_ANDROID_ID;
    }
}
