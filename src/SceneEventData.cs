using UnityEngine;
using System.Collections.Generic;

// 씬의 이펙트를 객체화 시켜주는 클래스 

public class SceneEventData 
{
	/// <summary>
	/// Filled once in the constructor from a comma-separated table field, in the order the IDs
	/// appear there.
	/// </summary>
	public List<int> Effect_Idx = new List<int>();

	public int StageIndex { get; private set; }
	public string SceneCamera { get; private set; }

	public SceneEventData(int nExcelIndex)
	{
		StageIndex = CExcelData_SCENE_EVENT.instance.SCENE_EVENTBASE_GetSTAGE_INDEX (nExcelIndex);
		SceneCamera = CExcelData_SCENE_EVENT.instance.SCENE_EVENTBASE_GetSCENE_CAMERA (nExcelIndex);

		string[] effectIds = UtilManager.instance.GetDataValue (CExcelData_SCENE_EVENT.instance.SCENE_EVENTBASE_GetEFFECT_IDX (nExcelIndex),",");
		for (int i = 0; i < effectIds.Length; ++i) {
			// int.Parse throws on any non-numeric entry, so the table field must hold only
			// integers separated by commas.
			Effect_Idx.Add (int.Parse(effectIds[i]));
		}
	}
}

public class HeroSpawnerData
{
	/// <summary>
	/// -1 marks an ID or group that has not been assigned yet.
	/// </summary>
	public int m_nHeroSpawnerID = -1;
	public int m_nHeroSpawnerGroup = -1;

	// 스포너를 통해 생성된 HERO의 생성위치
	public Vector3 m_v3Position;

	// 스포너를 통해 생성된 HERO의 각도
	public Vector3 m_v3EulerAngles;

	// 스포너를 통해 생성된 HERO의 크기
	public Vector3 m_v3LocalScale;

	public HeroSpawnerData ()
	{

	}

	~HeroSpawnerData () 
	{

	}
}
