/*
 * Unity component that only carries one skill's attack information for other code to set and read.
 */
using UnityEngine;

public class SkillData : MonoBehaviour {
		    private CAttackInfo m_SkillInformation;

			public SkillData()
			{
			}

			public CAttackInfo skillInformation 
			{
				set { m_SkillInformation = value; }
				get { return m_SkillInformation; }
			}
}
