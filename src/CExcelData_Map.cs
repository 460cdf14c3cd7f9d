/// <summary>
/// Loads five fixed-layout record tables from one binary asset and a string table from another, and
/// gives typed getters that read fields at fixed byte offsets within each record. Create loads the
/// data asset, checks its trailing MAC and builds a per-load key. It then copies each sheet into
/// its own byte array and stores a MAC of that array under the key. The *_CheckValid methods later
/// recompute those MACs and fold each result into one validity flag that, once false, stays false.
/// String fields hold a 2-byte index into the text table, which MEMORYTEXT_Create must load before
/// any string getter returns non-null; one shared instance is reached through the instance
/// property.
/// </summary>
public class CExcelData_Map
{
	/// <summary>
	/// Whole contents of the data asset, set by LoadGameData; CreateGameData copies every table out
	/// of it and returns false while it is null.
	/// </summary>
	byte[]								EXCELDATA_pData = null;
	
	/// <summary>
	/// Copy of the text asset and its entry count, filled by MEMORYTEXT_Create; while the count is
	/// still 0, MEMORYTEXT_GetText returns null for every index.
	/// </summary>
	byte[]								MEMORYTEXT_pData = null;
	ushort								MEMORYTEXT_nRecordCount = 0;
	
	/// <summary>
	/// Asset names; EXCELDATA_LoadFullFile prefixes them with "Data/" to look them up in the asset
	/// bundle.
	/// </summary>
	string								strTextFileName = "text_Map";
	string								strDataFileName = "gamedata_Map";

	MemFunction.CMemFunc				memFunc = new MemFunction.CMemFunc();
	/// <summary>
	/// Four-byte key built in LoadGameData from the asset trailer plus random bytes; the same array
	/// both makes each table's MAC in CreateGameData and rechecks it, so the stored MACs only match
	/// under this object's key.
	/// </summary>
	byte[]								byBitmask;
	/// <summary>
	/// Starts true and is only ever ANDed with check results, so after one failed check it stays
	/// false for the life of the object.
	/// </summary>
	bool								bValid = true;

	
	/// <summary>
	/// Each table keeps a record count and size, its own copy of the bytes and the MAC made when it
	/// was copied; count times size is the length the checks hash.
	/// </summary>
	public ushort						MAP_CONTENTSBASE_nRecordCount;
	public ushort						MAP_CONTENTSBASE_nRecordSize;
	byte[]								MAP_CONTENTSBASE_pData = null;
	uint								MAP_CONTENTSBASE_nMAC = 0;
	
	public ushort						MAP_SYSTEMBASE_nRecordCount;
	public ushort						MAP_SYSTEMBASE_nRecordSize;
	byte[]								MAP_SYSTEMBASE_pData = null;
	uint								MAP_SYSTEMBASE_nMAC = 0;
	
	public ushort						WAYPOINTBASE_nRecordCount;
	public ushort						WAYPOINTBASE_nRecordSize;
	byte[]								WAYPOINTBASE_pData = null;
	uint								WAYPOINTBASE_nMAC = 0;
	
	public ushort						REWARD_GROUPBASE_nRecordCount;
	public ushort						REWARD_GROUPBASE_nRecordSize;
	byte[]								REWARD_GROUPBASE_pData = null;
	uint								REWARD_GROUPBASE_nMAC = 0;
	
	public ushort						ARRANGEMENTBASE_nRecordCount;
	public ushort						ARRANGEMENTBASE_nRecordSize;
	byte[]								ARRANGEMENTBASE_pData = null;
	uint								ARRANGEMENTBASE_nMAC = 0;

	public CExcelData_Map()
	{
	}
	
	/// <summary>
	/// Reports the flag without running any check; call CheckAllData to run them.
	/// </summary>
	public bool IsValid()
	{
		return bValid;
	}

	/// <summary>
	/// Hashes the first len bytes of data with key and compares the result to nMAC. The &amp;=
	/// records a mismatch in bValid and returns the combined flag, so true means every check so far
	/// passed, not just this one.
	/// </summary>
	bool CheckDataValid( byte[] data, int len, uint nMAC, byte[] key )
	{
		return bValid &= memFunc.MakeMAC( data, len, key ) == nMAC;
	}

	/// <summary>
	/// Calls all five table checks even after one fails, since each folds its result into bValid;
	/// returns true only if the file trailer check and every table check have passed.
	/// </summary>
	public bool CheckAllData()
	{
		MAP_CONTENTSBASE_CheckValid();
		MAP_SYSTEMBASE_CheckValid();
		WAYPOINTBASE_CheckValid();
		REWARD_GROUPBASE_CheckValid();
		ARRANGEMENTBASE_CheckValid();
		
		return bValid;
	}
	
	public bool MAP_CONTENTSBASE_CheckValid()
	{
		// Hashes count × size bytes, the same span CreateGameData hashed when it made the stored
		// MAC.
		return CheckDataValid( MAP_CONTENTSBASE_pData, MAP_CONTENTSBASE_nRecordCount * MAP_CONTENTSBASE_nRecordSize, MAP_CONTENTSBASE_nMAC, byBitmask );
	}
	
	/// <summary>
	/// Each getter reads at nIndex × record size plus a fixed field offset; with a record size of
	/// 82, offset 10 of record 3 is read at 3 × 82 + 10 = 256. Nothing here checks nIndex against
	/// the record count.
	/// </summary>
	public int MAP_CONTENTSBASE_GetPlayZone_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 0 );
	}
	
	/// <summary>
	/// Text fields store a 2-byte index into the text table rather than the text, which is why the
	/// next field starts at 6.
	/// </summary>
	public string MAP_CONTENTSBASE_GetNot_Dev_Note( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 4 ) );
	}
	
	public string MAP_CONTENTSBASE_GetChapter_Name( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 6 ) );
	}
	
	public string MAP_CONTENTSBASE_GetStage_Name( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 8 ) );
	}
	
	public int MAP_CONTENTSBASE_GetChapter_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 10 );
	}
	
	public int MAP_CONTENTSBASE_GetStage_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 14 );
	}
	
	public int MAP_CONTENTSBASE_GetDifficulty( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 18 );
	}
	
	public int MAP_CONTENTSBASE_GetMap_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 22 );
	}
	
	public int MAP_CONTENTSBASE_GetMap_Type( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 26 );
	}
	
	public int MAP_CONTENTSBASE_GetPvP_Flag( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 30 );
	}
	
	public int MAP_CONTENTSBASE_GetRecommend_Level( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 34 );
	}
	
	public int MAP_CONTENTSBASE_GetReward_Group( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 38 );
	}
	
	public int MAP_CONTENTSBASE_GetQuest_Index( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 42 );
	}
	
	/// <summary>
	/// Two start points follow, each as X, Y, Z and rotation in four consecutive 4-byte ints (46 to
	/// 58 and 62 to 74).
	/// </summary>
	public int MAP_CONTENTSBASE_GetStart_X_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 46 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Y_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 50 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Z_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 54 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Rotation_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 58 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_X_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 62 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Y_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 66 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Z_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 70 );
	}
	
	public int MAP_CONTENTSBASE_GetStart_Rotation_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 74 );
	}
	
	public int MAP_CONTENTSBASE_GetWayPoint_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_CONTENTSBASE_pData, nIndex * MAP_CONTENTSBASE_nRecordSize + 78 );
	}
	
	public bool MAP_SYSTEMBASE_CheckValid()
	{
		return CheckDataValid( MAP_SYSTEMBASE_pData, MAP_SYSTEMBASE_nRecordCount * MAP_SYSTEMBASE_nRecordSize, MAP_SYSTEMBASE_nMAC, byBitmask );
	}
	
	public int MAP_SYSTEMBASE_GetMap_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 0 );
	}
	
	/// <summary>
	/// From offset 4 on, every field is a 2-byte text index, so these records hold at least 14
	/// bytes.
	/// </summary>
	public string MAP_SYSTEMBASE_GetNot_Dev_Note( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 4 ) );
	}
	
	public string MAP_SYSTEMBASE_GetMap_FileName( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 6 ) );
	}
	
	public string MAP_SYSTEMBASE_GetImage_FileName( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 8 ) );
	}
	
	public string MAP_SYSTEMBASE_GetBGM_FileName( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 10 ) );
	}
	
	public string MAP_SYSTEMBASE_GetMiniMap_FileName( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( MAP_SYSTEMBASE_pData, nIndex * MAP_SYSTEMBASE_nRecordSize + 12 ) );
	}
	
	public bool WAYPOINTBASE_CheckValid()
	{
		return CheckDataValid( WAYPOINTBASE_pData, WAYPOINTBASE_nRecordCount * WAYPOINTBASE_nRecordSize, WAYPOINTBASE_nMAC, byBitmask );
	}
	
	public int WAYPOINTBASE_GetIndex( int nIndex )
	{
		return memFunc.MEM_ReadInt32( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 0 );
	}
	
	public int WAYPOINTBASE_GetWayPoint_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 4 );
	}
	
	public string WAYPOINTBASE_GetNot_Dev_Note( int nIndex )
	{
		// The 2-byte text index at 8 puts the three coordinates at 10, 14 and 18.
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 8 ) );
	}
	
	public int WAYPOINTBASE_GetWayPoint_X( int nIndex )
	{
		return memFunc.MEM_ReadInt32( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 10 );
	}
	
	public int WAYPOINTBASE_GetWayPoint_Y( int nIndex )
	{
		return memFunc.MEM_ReadInt32( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 14 );
	}
	
	public int WAYPOINTBASE_GetWayPoint_Z( int nIndex )
	{
		return memFunc.MEM_ReadInt32( WAYPOINTBASE_pData, nIndex * WAYPOINTBASE_nRecordSize + 18 );
	}
	
	public bool REWARD_GROUPBASE_CheckValid()
	{
		return CheckDataValid( REWARD_GROUPBASE_pData, REWARD_GROUPBASE_nRecordCount * REWARD_GROUPBASE_nRecordSize, REWARD_GROUPBASE_nMAC, byBitmask );
	}
	
	public int REWARD_GROUPBASE_GetIndex( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 0 );
	}
	
	public string REWARD_GROUPBASE_GetNot_Dev_Note( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 4 ) );
	}
	
	public int REWARD_GROUPBASE_GetReward_Group_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 6 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Group_Sub( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 10 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Group_Rate( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 14 );
	}
	
	/// <summary>
	/// Three reward slots of four ints each (type, item index, value, rate), 16 bytes apart: slot 1
	/// at 18, slot 2 at 34, slot 3 at 50.
	/// </summary>
	public int REWARD_GROUPBASE_GetReward_Type_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 18 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Idx_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 22 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Value_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 26 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Rate_01( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 30 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Type_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 34 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Idx_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 38 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Value_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 42 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Rate_02( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 46 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Type_03( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 50 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Idx_03( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 54 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Value_03( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 58 );
	}
	
	public int REWARD_GROUPBASE_GetReward_Item_Rate_03( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 62 );
	}
	
	public int REWARD_GROUPBASE_GetReward_GameMoney( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 66 );
	}
	
	public int REWARD_GROUPBASE_GetReward_EXP( int nIndex )
	{
		return memFunc.MEM_ReadInt32( REWARD_GROUPBASE_pData, nIndex * REWARD_GROUPBASE_nRecordSize + 70 );
	}
	
	public bool ARRANGEMENTBASE_CheckValid()
	{
		return CheckDataValid( ARRANGEMENTBASE_pData, ARRANGEMENTBASE_nRecordCount * ARRANGEMENTBASE_nRecordSize, ARRANGEMENTBASE_nMAC, byBitmask );
	}
	
	public int ARRANGEMENTBASE_GetIndex( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 0 );
	}
	
	public int ARRANGEMENTBASE_GetPlayZone_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 4 );
	}
	
	public string ARRANGEMENTBASE_GetNot_Dev_Note( int nIndex )
	{
		return MEMORYTEXT_GetText( memFunc.MEM_ReadUint16( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 8 ) );
	}
	
	public int ARRANGEMENTBASE_GetGroup_Idx( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 10 );
	}
	
	public int ARRANGEMENTBASE_GetGroup_Regen_Rate( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 14 );
	}
	
	public int ARRANGEMENTBASE_GetGroup_Regen_Time( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 18 );
	}
	
	/// <summary>
	/// This single byte at 22 shifts every later field to an odd offset (23, 27, 31 and on), so the
	/// records are packed with no alignment padding.
	/// </summary>
	public byte ARRANGEMENTBASE_GetGroup_Regen_Count( int nIndex )
	{
		return memFunc.MEM_ReadUint8( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 22 );
	}
	
	public int ARRANGEMENTBASE_GetType( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 23 );
	}
	
	public int ARRANGEMENTBASE_GetNPC_Index( int nIndex )
	{
		return memFunc.MEM_ReadInt32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 27 );
	}
	
	/// <summary>
	/// Position, rotation and range here are 4-byte floats, unlike the int coordinates in the other
	/// tables.
	/// </summary>
	public float ARRANGEMENTBASE_GetPointX( int nIndex )
	{
		return memFunc.MEM_ReadFloat32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 31 );
	}
	
	public float ARRANGEMENTBASE_GetPointY( int nIndex )
	{
		return memFunc.MEM_ReadFloat32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 35 );
	}
	
	public float ARRANGEMENTBASE_GetPointZ( int nIndex )
	{
		return memFunc.MEM_ReadFloat32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 39 );
	}
	
	public float ARRANGEMENTBASE_GetRotation( int nIndex )
	{
		return memFunc.MEM_ReadFloat32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 43 );
	}
	
	public float ARRANGEMENTBASE_GetRange( int nIndex )
	{
		return memFunc.MEM_ReadFloat32( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 47 );
	}
	
	/// <summary>
	/// Last field, so ARRANGEMENTBASE records are at least 52 bytes.
	/// </summary>
	public byte ARRANGEMENTBASE_GetisPopup( int nIndex )
	{
		return memFunc.MEM_ReadUint8( ARRANGEMENTBASE_pData, nIndex * ARRANGEMENTBASE_nRecordSize + 51 );
	}

	static CExcelData_Map				m_Instance = null;
	/// <summary>
	/// Creates the shared instance on first read and returns that same one after; it holds no data
	/// until Create is called on it.
	/// </summary>
	public static CExcelData_Map instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = new CExcelData_Map();
			}
			
			return m_Instance;
		}
	}

	/// <summary>
	/// LoadGameData must run first because it sets both the source bytes and the key used for each
	/// MAC. Sheets 0 to 4 map to the five tables in order; the first failure returns false and
	/// leaves the later tables null. Text is loaded separately by MEMORYTEXT_Create.
	/// </summary>
	public bool Create()
	{
		if( !LoadGameData() )
			return false;

		if( !CreateGameData( 0, out MAP_CONTENTSBASE_pData, ref MAP_CONTENTSBASE_nRecordCount, ref MAP_CONTENTSBASE_nRecordSize, ref MAP_CONTENTSBASE_nMAC ) )
			return false;

		if( !CreateGameData( 1, out MAP_SYSTEMBASE_pData, ref MAP_SYSTEMBASE_nRecordCount, ref MAP_SYSTEMBASE_nRecordSize, ref MAP_SYSTEMBASE_nMAC ) )
			return false;

		if( !CreateGameData( 2, out WAYPOINTBASE_pData, ref WAYPOINTBASE_nRecordCount, ref WAYPOINTBASE_nRecordSize, ref WAYPOINTBASE_nMAC ) )
			return false;

		if( !CreateGameData( 3, out REWARD_GROUPBASE_pData, ref REWARD_GROUPBASE_nRecordCount, ref REWARD_GROUPBASE_nRecordSize, ref REWARD_GROUPBASE_nMAC ) )
			return false;

		if( !CreateGameData( 4, out ARRANGEMENTBASE_pData, ref ARRANGEMENTBASE_nRecordCount, ref ARRANGEMENTBASE_nRecordSize, ref ARRANGEMENTBASE_nMAC ) )
			return false;

		return true;
	}

	bool LoadGameData()
	{
		byte[] data;
		EXCELDATA_LoadFullFile( strDataFileName, out data );

		// The asset ends with 8 bytes: a 4-byte MAC followed by the 4-byte key it was made with;
		// the MAC covers every byte before these 8.
		byte[] mac = new byte[4];
		uint nMAC;

		for( int i = 0; i < 4; i++ )
		{
			mac[i] = data[data.Length - 8 + i];
		}

		// BitConverter reads the four bytes in the machine's byte order.
		nMAC = System.BitConverter.ToUInt32( mac, 0 );
		
		for( int i = 0; i < 4; i++ )
		{
			mac[i] = data[data.Length - 4 + i];
		}

		// A mismatch only clears bValid; loading goes on and Create can still succeed, so callers
		// see a bad file through IsValid or CheckAllData.
		CheckDataValid( data, data.Length - 8, nMAC, mac );

		// Turns the file key into the per-load mask: each byte is XORed with its right neighbour,
		// wrapping, then with a byte from Random.Range. The change is in place, so byte 3 uses the
		// already changed byte 0: mask[3] = k3 ^ (k0 ^ k1 ^ r0) ^ r3. MACs made under it therefore
		// differ from one load to the next.
		for( int i = 0; i < 4; i++ )
		{
			mac[i] ^= mac[( i + 1 ) % 4];
			mac[i] ^= (byte)UnityEngine.Random.Range( 0, 255 );
		}

		byBitmask = mac;

		EXCELDATA_pData = data;
		
		return true;
	}

	/// <summary>
	/// Layout as read here: a 2-byte sheet count, then count + 1 offsets of 3 bytes each, then
	/// sheet bodies. Each offset is counted from the end of that offset table, and each body starts
	/// with a 4-byte record count and a 2-byte record size, followed by the records.
	/// </summary>
	bool CreateGameData( int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC )
	{
		uint nSheetCount;
		uint nSheetSize;
		uint nDataSize;

		byte[] pData;
		byte[] pDataPosStatic;
		int nDataPos = 0;

		ppGameData = null;

		if( ( nSheetIndex < 0 ) || ( EXCELDATA_pData == null ) )
			return false;

		pData = EXCELDATA_pData;
		pDataPosStatic = pData;
		
		nSheetCount = memFunc.MEM_ReadUint16_S( pDataPosStatic, ref nDataPos );
		
		if( nSheetIndex >= nSheetCount )
			return false;
		
		// Moves to this sheet's entry; for sheet 2 that is 6 bytes past the count, so offsets 2
		// and 3 are read next.
		memFunc.MEM_Skip_S( pDataPosStatic, ref nDataPos, nSheetIndex * 3 );
		
		nSheetSize = memFunc.MEM_ReadUint24_S( pDataPosStatic, ref nDataPos );
		nDataSize = memFunc.MEM_ReadUint24_S( pDataPosStatic, ref nDataPos );
		// nDataSize becomes the sheet's length, the next offset minus this one; the copy below
		// uses count × size.
		nDataSize -= nSheetSize;
		
		nDataPos = 0;
		// Back to the start, then past the count, the whole offset table and this sheet's offset;
		// with 5 sheets and offset 40 that is 2 + 18 + 40 = 60.
		memFunc.MEM_Skip_S( pDataPosStatic, ref nDataPos, 2 + 3 * ( (int)nSheetCount + 1 ) + (int)nSheetSize );
		// The count is stored in 4 bytes but cast to ushort, so only its low 16 bits are kept.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pDataPosStatic, ref nDataPos );
		pRecordSize = memFunc.MEM_ReadUint16_S( pDataPosStatic, ref nDataPos );
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy( pDataPosStatic, nDataPos, ppGameData, 0, pRecordCount * pRecordSize );
		
		// Taken now under the per-load mask and kept for later CheckValid calls.
		pMAC = memFunc.MakeMAC( ppGameData, pRecordCount * pRecordSize, byBitmask );

		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		// Must run before any string getter; Create does not call it.
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount );
	}
	
	/// <summary>
	/// Returns null for an index at or past the count, which covers every index before the text
	/// table is loaded.
	/// </summary>
	public string MEMORYTEXT_GetText( int nIndex )
	{
		if( nIndex < MEMORYTEXT_nRecordCount )
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		
		return null;
	}
	
	/// <summary>
	/// Text layout as read here: entry count in the first 4 bytes, then 3-byte offsets from the
	/// start of the data at byte 4 + 3 × index. Entry i runs from its offset to entry i + 1's, so
	/// one more offset than entries is read. Example: offsets 100 and 110 for entry 3 give 10
	/// bytes.
	/// </summary>
	string EXCELDATA_GetMemoryText( byte[] pData, int nIndex )
	{
		int nPointerPos;
		int nNextPointerPos;
		
		int nTextLength;
		int nTextPos;
		int nNextTextPos;
		
		// Despite the names, nNextTextPos gets this entry's start and nTextPos the next entry's
		// start, which is this one's end.
		nPointerPos = ( 2 * 2 ) + nIndex * 3;
		nNextPointerPos = ( 2 * 2 ) + ( nIndex + 1 ) * 3;
		
		nNextTextPos = (int)memFunc.MEM_ReadUint24( pData, nPointerPos );
		nTextPos = (int)memFunc.MEM_ReadUint24( pData, nNextPointerPos );
		
		// The first entry starts 2 bytes after its stored offset, so those 2 bytes are left out of
		// text 0.
		if( nIndex == 0 )
			nNextTextPos += 2;
		
		nTextLength = nTextPos - nNextTextPos;
		
		char[] cTempString = new char[nTextLength / 2];
		
		// Buffer.BlockCopy counts bytes, not chars. The nTextLength bytes fill the
		// nTextLength/2 chars as UTF-16 units. In the example, 10 bytes give 5 chars.
		System.Buffer.BlockCopy( pData, nNextTextPos, cTempString, 0, cTempString.Length * 2 );
		
		int nNullPos;
		
		// Stops at the first '\r'; with none, nNullPos ends at the full length and the whole text
		// is kept, and a '\r' in the first char gives an empty string.
		for( nNullPos = 0; nNullPos < cTempString.Length; nNullPos++ )
		{
			if( cTempString[nNullPos] == '\r' )
			{
				break;
			}
		}

		char[] cFinalString = new char[nNullPos];
		
		System.Buffer.BlockCopy( cTempString, 0, cFinalString, 0, cFinalString.Length * 2 );

		return new string( cFinalString );
	}
	
	/// <summary>
	/// Loads the text asset, keeps a copy and reads the entry count from its first 4 bytes, keeping
	/// only the low 16 bits.
	/// </summary>
	bool EXCELDATA_LoadMemoryText( string pName, out byte[] ppData, ref ushort pRecordCount )
	{
		int nSize;
		int nPos;

		byte[] pData = null;

		ppData = null;

		nPos = 0;
		nSize = 0;
		nSize = EXCELDATA_LoadFullFile( pName, out pData );
		
		if( nSize < 0 )
			return false;

		ppData = new byte[nSize];
		System.Buffer.BlockCopy( pData, 0, ppData, 0, nSize );

		nPos = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pData, ref nPos );
		
		return true;
	}

	/// <summary>
	/// Looks up "Data/" + name through AssetBundleManager as a Unity TextAsset, copies its bytes
	/// out one at a time through a MemoryStream and returns the byte count.
	/// </summary>
	int EXCELDATA_LoadFullFile( string pName, out byte[] ppData )
	{
		int nCount;
		int nDataSize;
		/// 테이블 파일

		UnityEngine.TextAsset m_TableFile;
		m_TableFile = AssetBundleManager.instance.GetObjectInAssetbundle( "Data/" + pName ) as UnityEngine.TextAsset;

		System.IO.Stream dataStream;

		dataStream = new System.IO.MemoryStream( m_TableFile.bytes );	//Unity Dependent

		ppData = null;
		nDataSize = (int)dataStream.Length;

		ppData = new byte[nDataSize];
		
		nCount = 0;

		while( dataStream.Position < dataStream.Length )
		{
			ppData[nCount] = (byte)dataStream.ReadByte();
			nCount++;
		}

		dataStream.Close();

		return nDataSize;
	}
}
