/*
 * Maps a projectile entry's scriptName to the behaviour component that drives it.
 * CreateProjectilet reuses that component on the given effect object, adding it when absent, runs
 * its Init and reports whether the name was known. LoadAttackInfoProjectile asks the same named
 * types for the second-skill ids of an entry. Both read projectTileInfo at the given index, so
 * that index must be valid for the skill.
 */
using UnityEngine;

public class ProjectileFactory  
{
	public static bool CreateProjectilet(GameObject ProjectileEffect, CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx, float fRadius = 0.0f)	// 투사체 생성
	{
		// m_currSkillIndex is realigned with m_UseSkillIndex before creation, and both are logged
		// when they differ.
		if (charObject.m_currSkillIndex != charObject.m_UseSkillIndex) 
		{
			Debug.Log("CreateProjectilet     p_iIndex  =" + p_iIndex);
			Debug.Log("charObject.m_currSkillIndex  =" + charObject.m_currSkillIndex); 
			Debug.Log("charObject.m_UseSkillIndex  =" + charObject.m_UseSkillIndex);
			charObject.m_currSkillIndex = charObject.m_UseSkillIndex;
		}
		
	 	// Names are compared exactly and case-sensitively. An unknown name falls through to false
	 	// with nothing attached.
	 	if(skillInfo.projectTileInfo [p_iIndex].scriptName.Equals("ProjectileObject"))			// 날라가는 형식
		{
			ProjectileObject projectileObj = ProjectileEffect.GetComponent<ProjectileObject> ();
			
			if (projectileObj == null) 
			{
				// Getting the component before adding it keeps one per effect object across reuse,
				// so Init runs again on the existing instance.
				projectileObj = ProjectileEffect.AddComponent<ProjectileObject> ();
			}

			// ProjectileObject also receives null and Options[0] of the entry. Only it, the trap
			// and the freezing blaze receive fRadius.
			projectileObj.Init(charObject, skillInfo, p_iIndex, p_ObjIdx, null, skillInfo.projectTileInfo [p_iIndex].Options [0], fRadius );
			return true;
		}
		else if(skillInfo.projectTileInfo [p_iIndex].scriptName.Equals("ProjectileTrap"))			// 트랩형태
		{	
			ProjectileTrap trap = ProjectileEffect.GetComponent<ProjectileTrap> ();
			
			if (trap == null) 
			{
				trap = ProjectileEffect.AddComponent<ProjectileTrap> ();
			}
			
			trap.Init(charObject, skillInfo, p_iIndex, p_ObjIdx, fRadius );
			return true;
		}

		else if(skillInfo.projectTileInfo [p_iIndex].scriptName.Equals("ProjectileFreezingBlaze"))			// 얼어붙는 불꽃형태
		{	
			ProjectileFreezingBlaze fireball = ProjectileEffect.GetComponent<ProjectileFreezingBlaze> ();
			
			if (fireball == null) 
			{
				fireball = ProjectileEffect.AddComponent<ProjectileFreezingBlaze> ();
			}
			
			fireball.Init(charObject, skillInfo, p_iIndex, p_ObjIdx, fRadius );
			return true;
		}
		else if (skillInfo.projectTileInfo [p_iIndex].scriptName.Equals ("ProjectileBlizzard"))         // turmvil형태
		{
			ProjectileBlizzard turmville = ProjectileEffect.GetComponent<ProjectileBlizzard> ();

			if (turmville == null) 
			{
				turmville = ProjectileEffect.AddComponent<ProjectileBlizzard> ();
			}
			
			// The blizzard, screw, sacrifice field and shadow blade take no radius, so fRadius is
			// dropped for them.
			turmville.Init(charObject, skillInfo, p_iIndex, p_ObjIdx );
			return true;
		}
		else if (skillInfo.projectTileInfo [p_iIndex].scriptName.Equals ("ProjectileBlazeScrew"))
		{
			ProjectileBlazeScrew screw = ProjectileEffect.GetComponent<ProjectileBlazeScrew> ();

			if (screw == null) 
			{
				screw = ProjectileEffect.AddComponent<ProjectileBlazeScrew> ();
			}
			
			screw.Init(charObject, skillInfo, p_iIndex, p_ObjIdx );
			return true;
		}
		else if (skillInfo.projectTileInfo [p_iIndex].scriptName.Equals ("ProjectileSacrificeField"))         // 제단
		{
			ProjectileSacrificeField AltarType = ProjectileEffect.GetComponent<ProjectileSacrificeField>();

			if (AltarType == null) 
			{			
				AltarType = ProjectileEffect.AddComponent<ProjectileSacrificeField>();
			}
			
			AltarType.Init(charObject, skillInfo, p_iIndex, p_ObjIdx);
			return true;
		}
		else if (skillInfo.projectTileInfo [p_iIndex].scriptName.Equals ("ProjectileShadowBlade"))         // 그림자 칼날
		{
			ProjectileShadowBlade blade = ProjectileEffect.GetComponent<ProjectileShadowBlade>();
			
			if (blade == null)
			{			
				blade = ProjectileEffect.AddComponent<ProjectileShadowBlade>();
			}
			
			blade.Init(charObject, skillInfo, p_iIndex, p_ObjIdx);
			return true;
		}
		else if (skillInfo.projectTileInfo [p_iIndex].scriptName.Equals ("ProjectileChainObject"))         // 체인라이트닝
		{
			// The chain-lightning name is served by the ProjectileShadowBlade component as well.
			ProjectileShadowBlade blade = ProjectileEffect.GetComponent<ProjectileShadowBlade>();
			
			if (blade == null)
			{			
				blade = ProjectileEffect.AddComponent<ProjectileShadowBlade>();
			}
			
			blade.Init(charObject, skillInfo, p_iIndex, p_ObjIdx);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the second-skill ids for the entry at p_iHitIndex by asking the type named in its
	/// scriptName.
	/// </summary>
	public static int[] LoadAttackInfoProjectile(SkillDataInfo.SkillInfo skillInfo, int p_iHitIndex)					// 투사체의 2차 스킬이 있을 경우 그 스킬의 정보를 불러옴
	{
		// A null skill, or a null or empty projectTileInfo, gives null.
		if (skillInfo != null && skillInfo.projectTileInfo != null && skillInfo.projectTileInfo.Count > 0)
		{
			if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileFreezingBlaze"))
			{
				return ProjectileFreezingBlaze.GetAttackInfoID (skillInfo.projectTileInfo [p_iHitIndex]);
			}
			else if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileBlizzard"))
			{
				// The blizzard always yields null here.
				return ProjectileBlizzard.GetAttackInfoID (skillInfo.projectTileInfo [p_iHitIndex]);
			}
			else if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileBlazeScrew"))
			{
				// The screw yields a copy of its AdditiveSkill array.
				return ProjectileBlazeScrew.GetAttackInfoID (skillInfo.projectTileInfo [p_iHitIndex]);
			}
			else if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileSacrificeField"))
			{
				return ProjectileSacrificeField.GetAttackInfoID(skillInfo.projectTileInfo [p_iHitIndex]);
			}
			else if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileShadowBlade"))
			{
				return ProjectileShadowBlade.GetAttackInfoID (skillInfo.projectTileInfo [p_iHitIndex]);
			}
			else if (skillInfo.projectTileInfo [p_iHitIndex].scriptName.Equals ("ProjectileChainObject"))
			{
				// The chain-lightning name reuses the shadow blade's lookup.
				return ProjectileShadowBlade.GetAttackInfoID(skillInfo.projectTileInfo [p_iHitIndex]);
			}
		}
		
		// ProjectileObject, ProjectileTrap and unknown names have no case here and get null.
		return null;
	}
}
