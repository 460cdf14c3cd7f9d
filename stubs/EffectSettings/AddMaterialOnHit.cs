// Stand-in for the AddMaterialOnHit script of a particle effects pack: keeps the hit object and how long its extra material stays; draws nothing.
using UnityEngine;

public class AddMaterialOnHit : MonoBehaviour
{
	Transform m_Target;
	float m_fRemain;

	public void UpdateMaterial(Transform hitTransform, float lifeTime)
	{
		m_Target = hitTransform;
		m_fRemain = lifeTime;
	}

	void Update()
	{
		if (m_Target == null) return;
		m_fRemain -= Time.deltaTime;
		if (m_fRemain <= 0f) m_Target = null;
	}
}
