/// <summary>
/// Plain data holder for one NPC spawn point: spawner id, NPC code, radius, AI group, position,
/// rotation, scale, and a spawner group that defaults to -1.
/// </summary>
public class NpcSpawnerData
{
    public NpcSpawnerData()
    {
    }

    ~NpcSpawnerData()
    {
    }

	public int m_nSpawnerID;
	public int m_nNpcCode;
	public int m_nFreeActivityRadius_cm;
	public int m_nAIGroupID;
	public UnityEngine.Vector3 m_v3Position;
	public UnityEngine.Vector3 m_v3EulerAngles;
	public UnityEngine.Vector3 m_v3LocalScale;
	public int m_nNpcSpawnerGroup = -1;
};
