/*
 * Provides lookups and progress tracking over the map list in CDataManager.MapDatas, and loads the
 * game scene. The singleton accessor creates the manager on first use, attaching it to a managed
 * object when MainManager exists. Stage-index lookups use DicMapDatasByStageIndex, which builds a
 * fresh dictionary on every read. That dictionary holds the same MapData objects as the list, so
 * flags set through it change the list's entries. LoadGameMap is a coroutine and has to be run
 * through StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

public class MapManager : IxbeTra
{
	private const int 		LAST_MAPDATA_STAGEINDEX	= 12050;

	private static MapManager	m_Instance;
	public bool 			m_bVillage = false;
	
	public string 			m_strSceneMapName 		= string.Empty;
	public MapAttributeField	m_AttributeField 	= null;
	public int 				m_NextStageIndex 		= 0;
	
	private Shader 			m_sdParticleAddtive 	= null;
	public AsyncOperation 	m_async					= null;

	#region getters and setters
	public static MapManager instance 
	{
		get 
		{
			// The object cast compares the raw reference, while the second test uses the type's
			// own == operator. When MainManager exists, a stored instance that this operator
			// reports as null is replaced.
			if( (object)m_Instance == null || (MainManager.instance != null && m_Instance == null) )
			{
				if( MainManager.instance != null )
				{
					m_Instance = CreateManager( typeof( MapManager ).Name ).AddComponent< MapManager >();
				}
				else
				{
					m_Instance = new MapManager();
				}
			}
			return m_Instance;
		}
	}

	public int FirstChapterIndex
	{
		get
		{
			return CDataManager.MapDatas[ 0 ].ThemeIndex;
		}
	}

	public int LastChapterIndex
	{
		get
		{
			// Ends with the theme index of the last eSINGLE map in list order, or 0 when there is
			// none.
			int nIndex = 0;
			for (int i = 0; i < CDataManager.MapDatas.Count; i++) 
				if( CDataManager.MapDatas[ i ].ModeType == eMAP_MODE_TYPE.eSINGLE )
					nIndex = CDataManager.MapDatas[ i ].ThemeIndex;

			return nIndex;
		}
	}
	
	public MapData LastPlayMapData
	{
		get
		{
			// Falls back to the first map when m_NextStageIndex is not a known stage index; the
			// setter stores only the stage index.
			if( CDataManager.MapDataDic.ContainsKey( m_NextStageIndex ) )
				return CDataManager.MapDataDic[ m_NextStageIndex ];

			return CDataManager.MapDatas[ 0 ];
		}
		set
		{
			m_NextStageIndex = value.StageIndex;
		}
	}

	public Dictionary< int , MapData > DicMapDatasByStageIndex
	{
		get
		{
			Dictionary< int, MapData> DictMapDatasByStageIndex = new Dictionary<int, MapData>();
			for( int i = 0; i < CDataManager.MapDatas.Count; ++i )
			{
				// Add throws on a duplicate StageIndex, so stage indices must be unique for any
				// caller of this property.
				DictMapDatasByStageIndex.Add( CDataManager.MapDatas[ i ].StageIndex, CDataManager.MapDatas[ i ] );
			}
			return DictMapDatasByStageIndex;
		}
	}

	public AsyncOperation async 
	{
		get
		{
			return m_async;
		}
		set
		{
			m_async = value;
		}
	}
	#endregion

	#region methods
	public List< MapData > GetMapDataByChapter( int nChapter )
	{
		List< MapData > ListMapData = new List<MapData>();
		for( int i = 0; i < CDataManager.MapDatas.Count; ++i )
		{
			if( CDataManager.MapDatas[ i ].ThemeIndex == nChapter )
			{
				ListMapData.Add( CDataManager.MapDatas[ i ] );
			}
		}
		return ListMapData;
	}

	public MapData GetMapDataByStageIndex( int stageIdx )
	{
		for ( int i = 0; i < CDataManager.MapDatas.Count; ++i ) 
		{
			if ( CDataManager.MapDatas[ i ].StageIndex == stageIdx ) 
			{
				return CDataManager.MapDatas[ i ];
			}
		}
		return null;
	}

	public void SetMapInfosFromServer( List<blame_messages.WorldMapInfo> mapInfos )
	{
	}
	
	public void Refresh()
	{
		// The first map is always opened. Then each cleared map with a non-zero NextStage opens
		// the map whose StageIndex equals that NextStage, which must exist as a key.
		CDataManager.MapDatas[ 0 ].IsOpen = true;

		for( int i = 0; i < DicMapDatasByStageIndex.Count; ++i )
		{
			if( DicMapDatasByStageIndex[ CDataManager.MapDatas[ i ].StageIndex ].IsClear 
			   && DicMapDatasByStageIndex[ CDataManager.MapDatas[ i ].StageIndex ].NextStage != 0 )
			{
				DicMapDatasByStageIndex[ CDataManager.MapDatas[ i ].NextStage ].IsOpen = true;
			}
		}
	}
	
	public IEnumerator LoadGameMap()
	{
		if( m_sdParticleAddtive == null )
		{
			m_sdParticleAddtive = Shader.Find( "Particles/Additive" );
		}

		// Waits for the cache, then for the asset bundle scene load, then for any operation stored
		// in async to finish, before touching the loaded Map object.
		while( !Caching.ready )
			yield return null;
		yield return StartCoroutine( AssetBundleManager.instance.LoadLevelSceneAssetbundle( m_strSceneMapName, SceneManager.instance.GetCurGameMode() ) );
		while( ( async != null ) && ( !async.isDone ) )
			yield return true;

		GameObject gobjTerrain = GameObject.Find("Map");
		StaticBatchingUtility.Combine(gobjTerrain);
		UtilManager.instance.ResetShader(gobjTerrain);
		UtilManager.instance.ResetSkyBox();
		
		AssetBundleManager.instance.UnloadAssetbundle();

		Camera cc = GameObject.Find("Main Camera").GetComponent< Camera >();
		// In raid mode the object tagged ActorObject is also batched and has its shaders reset.
		if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID )
		{
			GameObject monster = GameObject.FindGameObjectWithTag("ActorObject");
			StaticBatchingUtility.Combine(monster);
			UtilManager.instance.ResetShader(monster);
		}
		// Reports loading progress to the loading display when one is present.
		if( InGameManager.instance.m_Loading != null )
			InGameManager.instance.m_Loading.SetValue( 0.15f , 1.0f );
	}
	#endregion
	
	#region InitData
	void InitMapData()
	{
		for( int i = 0 ; i < CDataManager.MapDatas.Count ; i++ )
		{
			// Clears both flags on every map; through the shared references this resets the list's
			// entries.
			DicMapDatasByStageIndex[ CDataManager.MapDatas[ i ].StageIndex ].IsClear = false;
			DicMapDatasByStageIndex[ CDataManager.MapDatas[ i ].StageIndex ].IsOpen = false;
		}
	}
	#endregion
}
