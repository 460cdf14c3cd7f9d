/*
 * Drives short material effects on a character's renderers: a stepped hit flash, a timed tint for
 * buffs or animation hits, and a fade-in of diffuse power on spawn. SetMeshRenderer records each
 * renderer whose materials use a recognized Britevik or Blame shader, storing its shared materials
 * in m_DefaultMaterial and one of them in m_mtDefault. The shader of m_mtDefault picks which
 * property set is used, and its values become the defaults. The effects compute values into
 * fields, ProcessMaterialColor writes them onto per-renderer material instances, and
 * RecoveryMaterial puts the stored shared materials back before the instances collected in
 * m_mtTempTest are destroyed. m_bDamageProcess and m_bBuffDamageProcess keep the flash and the
 * timed tint from running together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterDamageEffect : ObteVex.KSMono
{
	/// <summary>
	/// Step counter for DamageProcess: 0 when idle, 1 to 7 mid-flash, and briefly 8 on the step
	/// that ends the flash.
	/// </summary>
	int m_nDamageStateIndex = 0;
	/// <summary>
	/// True when no hit flash is running; DamageProcess loops while it is false, and DamageEffect
	/// only starts a flash when it is true.
	/// </summary>
	bool m_bDamageProcess = true;


	float m_fSelfLight;

	/// <summary>
	/// The Default fields hold values read from m_mtDefault before an effect; the plain fields hold
	/// the values ProcessMaterialColor writes.
	/// </summary>
	float m_fRimPowerDefault;
	float m_fRimPower;
	float m_fRimIn;
	float m_fRimInDefault;
	float m_fHitPowerDefault;
	float m_fHitPower;

	float m_diffusefPowerDefault;
	float m_diffusefPower;

	Color m_crDamageDefault = new Color(0f, 0f, 0.0f, 1f);
	Color m_crDamage = new Color(0f, 0f, 0f, 1f);


	Color m_crRimMainColorDefault = new Color(0f, 0f, 0f, 1f);
	Color m_crRimMainColor = new Color(0f, 0f, 0f, 1f);

	CharacterBase m_Character;

	public Renderer[] m_MeshRenderer;

	/// <summary>
	/// Shared materials of each recognized renderer, captured by SetMeshRenderer; RecoveryMaterial
	/// reassigns them, and ProcessMaterialColor only touches renderers listed here.
	/// </summary>
	public Dictionary<Renderer, Material[]> m_DefaultMaterial;

	/// <summary>
	/// Reference material whose shader name chooses which properties the effects read and write;
	/// effects that find it null fill it from the first renderer.
	/// </summary>
	Material m_mtDefault;
	Material m_mtTemp;
	/// <summary>
	/// Material instances made by reading Renderer.materials; every cleanup path destroys and
	/// clears them after RecoveryMaterial.
	/// </summary>
	public List<Material> m_mtTempTest = new List<Material>();

	/// <summary>
	/// Wait between flash steps in DamageProcess, or how long BuffDamageProcess holds its tint.
	/// </summary>
	public float m_fNextStateTime = 0.02f;

	int m_nArrayCount;
	int m_nArrayCount2;
	public Renderer m_rdTemp;

	/// <summary>
	/// True while a timed tint from TestDamageEffect or BuffDamageEffect is held; DamageEffect does
	/// nothing meanwhile.
	/// </summary>
	bool m_bBuffDamageProcess = false;

	/// <summary>
	/// Duration SpwanProcess spreads the fade over; it is a divisor there, so it must not be 0.
	/// </summary>
	public float NpcspwanTime = 0.5f;

	/// <summary>
	/// Writes the starting diffuse power onto every Britevik material instance and reads the
	/// defaults, above all m_diffusefPowerDefault, that SpwanProcess fades toward, so call this
	/// first. If m_mtDefault has another shader, nothing is written.
	/// </summary>
	public void SetSpawnMaterial(float diffusefPower, float spwanTime)
	{
		m_diffusefPower = diffusefPower;
		NpcspwanTime = spwanTime;

		if (null == m_mtDefault && 0 < m_MeshRenderer.Length)
		{
			m_mtDefault = m_MeshRenderer[0].material;
		}
		if ("Britevik/matcap" == m_mtDefault.shader.name || "Britevik/CartoonRim" == m_mtDefault.shader.name)
		{
			m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
			m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
			m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
			m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
			Dictionary<Renderer, Material[]>.Enumerator it = m_DefaultMaterial.GetEnumerator();
			while (it.MoveNext())
			{
				// The stored array length indexes the renderer's current materials, so both must
				// have the same count.
				m_nArrayCount2 = it.Current.Value.Length - 1;
				for (int i = m_nArrayCount2; i >= 0; --i)
				{
					m_mtTempTest.Add(it.Current.Key.materials[i]);
					if (null != m_mtTempTest[m_mtTempTest.Count - 1])
					{
						if ("Britevik/matcap" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name ||
							"Britevik/CartoonRim" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name)
						{
							m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear fade from 10 down to the default over NpcspwanTime. Example: default 1, NpcspwanTime
	/// 0.5, spwanTime 0.25 gives 10 - 9 / 0.5 * 0.25 = 5.5; at 0.5 it reaches 1, and later times
	/// fall below 1, so the default is written instead.
	/// </summary>
	public void SpwanProcess(float spwanTime)
	{
		float fMaxColor = 10.0f;

		m_diffusefPower = fMaxColor - (fMaxColor - m_diffusefPowerDefault) / NpcspwanTime * spwanTime;

		if (null == m_mtDefault && 0 < m_MeshRenderer.Length)
		{
			m_mtDefault = m_MeshRenderer[0].material;
		}
		Dictionary<Renderer, Material[]>.Enumerator it = m_DefaultMaterial.GetEnumerator();
		while (it.MoveNext())
		{
			m_nArrayCount2 = it.Current.Value.Length - 1;
			for (int i = m_nArrayCount2; i >= 0; --i)
			{
				// Each call appends the instances again, so the list grows with every call until
				// Spawn_RecoveryMaterial clears it.
				m_mtTempTest.Add(it.Current.Key.materials[i]);
				if (null != m_mtTempTest[m_mtTempTest.Count - 1])
				{
					if ("Britevik/matcap" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name ||
						"Britevik/CartoonRim" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name)
					{
						if (m_diffusefPower <= m_diffusefPowerDefault)
						{
							m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPowerDefault);
						}
						else
						{
							m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the spawn fade: the stored shared materials go back on the renderers, then the
	/// instances the fade collected are destroyed.
	/// </summary>
	public void Spawn_RecoveryMaterial()
	{
		RecoveryMaterial();
		if (null != m_mtTempTest)
		{
			for (int i = 0; i < m_mtTempTest.Count; ++i)
			{
				Destroy(m_mtTempTest[i]);
			}
			m_mtTempTest.Clear();
		}
	}


	public void TestDamageEffect(int pStance, float aniTime)
	{
		if (null == m_mtDefault && 0 < m_MeshRenderer.Length)
		{
			m_mtDefault = m_MeshRenderer[0].material;

			// The last recognized material found becomes the reference; each renderer is scanned
			// from its last material down, so within one renderer the lowest index wins.
			Dictionary<Renderer, Material[]>.Enumerator it = m_DefaultMaterial.GetEnumerator();
			while (it.MoveNext())
			{
				m_nArrayCount2 = it.Current.Value.Length - 1;
				for (int i = m_nArrayCount2; i >= 0; --i)
				{
					m_mtTemp = it.Current.Key.materials[i];
					if (null != m_mtTemp)
					{
						if ("Britevik/matcap" == m_mtTemp.shader.name ||
							"Britevik/CartoonRim" == m_mtTemp.shader.name ||
							"Blame/NPCCube" == m_mtTemp.shader.name ||
							"Blame/Cube" == m_mtTemp.shader.name ||
							"Blame/NoCube" == m_mtTemp.shader.name)
						{
							m_mtDefault = m_mtTemp;
						}
					}
				}
			}

			

		}


		// A flash in mid-step is reset to step 0 before the running flash is cut short below.
		if (m_nDamageStateIndex > 0 && m_nDamageStateIndex < 8)
		{
			m_nDamageStateIndex = 0;
		}
		// EndBuffDamageEffect leaves m_bDamageProcess alone, so it is set back here; otherwise
		// DamageEffect could not start a flash again.
		if (false == m_bDamageProcess)
		{
			EndBuffDamageEffect(true);
			m_bDamageProcess = true;
		}
		// Warrior and Wizard share one set of values, other types get a red rim, and eHERONPC a
		// blue one.
		if ("Britevik/CartoonRim" == m_mtDefault.shader.name || "Britevik/matcap" == m_mtDefault.shader.name)
		{
			m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
			m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
			m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
			m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
			m_crDamage = new Color(1.0f, 0.5f, 0f, 1f);
			m_fRimPower = 1.5f;
			m_fRimIn = 1f;

			if (m_Character.m_CharacterType == eCharacter.eWarrior)
			{
				m_crDamage = new Color(1.0f, 0.5f, 0f, 1f);
				m_fRimPower = 1f;
				m_fRimIn = 0.5f;
				m_diffusefPower = 1.5f;
			}
			else if (m_Character.m_CharacterType == eCharacter.eWizard)
			{
				m_crDamage = new Color(1.0f, 0.5f, 0f, 1f);
				m_fRimPower = 1f;
				m_fRimIn = 0.5f;
				m_diffusefPower = 1.5f;
			}
			else
			{
				m_crDamage = new Color(0.7333f, 0.1294f, 0.1294f, 1f);
				if (m_Character.m_CharacterType == eCharacter.eHERONPC)
				{
					m_crDamage = new Color(0.1294f, 0.4588f, 0.7333f, 1f);
				}
				m_fRimPower = 1.8f;
				m_fRimIn = 0.55f;
				m_diffusefPower = 0.35f;
			}
		}
		else if ("Blame/Cube" == m_mtDefault.shader.name)
		{
			// NPCs darken the rim with negative green and blue; every other type gets the same
			// bright warm rim, Warrior included. m_diffusefPower is written to _Main for this
			// shader.
			if (m_Character.m_CharacterType == eCharacter.eNPC)
			{
				m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
				m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
				m_diffusefPowerDefault = m_mtDefault.GetFloat("_Main");

				m_diffusefPower = 0.2f;
				m_fRimPower = 0f;
				m_crDamage = new Color(0.0f, -0.2f, -0.2f, 1f);
			}
			else
			{
				m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
				m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
				m_diffusefPowerDefault = m_mtDefault.GetFloat("_Main");


				if (m_Character.m_CharacterType == eCharacter.eWarrior)
				{
					m_crDamage = new Color(2f, 0.8f, 0.4f, 1f);
				}
				else
				{
					m_crDamage = new Color(2f, 0.8f, 0.4f, 1f);
				}
				m_fRimPower = 0.9f;
			}
		}

		// Restarting by name replaces a tint already held, so the hold starts over at aniTime.
		StopCoroutine("BuffDamageProcess");
		m_fNextStateTime = aniTime;
		m_bBuffDamageProcess = true;
		StartCoroutine("BuffDamageProcess");
	}

	/// <summary>
	/// Applies a tint for a newly started poison, frozen or enraged buff and holds it for the
	/// longer of the buff's life and special times. Any other trait returns early, after a running
	/// flash may already have been stopped.
	/// </summary>
	public void BuffDamageEffect()
	{
		if (null == m_mtDefault && 0 < m_MeshRenderer.Length)
		{
			m_mtDefault = m_MeshRenderer[0].material;
		}

		BuffData buffData = m_Character.m_BuffController.FindNewEffectBuff();

		if (null != buffData && BuffData.eBuffState.eSTART == buffData.m_BuffState)
		{
			if (false == m_bDamageProcess)
			{
				EndBuffDamageEffect(true);
				m_bDamageProcess = true;
			}

			switch (buffData.m_eTrait)
			{
				case eBuff_Trait.ePOISION:
					m_crDamage = new Color(0f, 0.8f, 0f, 1f);
					m_fRimPower = 0.9f;
					m_fRimIn = 0.5f;
					m_fHitPower = 1.2f;
					break;
				case eBuff_Trait.eFROZEN:
					m_crDamage = new Color(0f, 0f, 0.8f, 1f);
					m_fRimPower = 0.9f;
					m_fRimIn = 0.5f;
					m_fHitPower = 1.2f;
					break;
				case eBuff_Trait.eENRAGED:
					m_crDamage = new Color(0.8f, 0f, 0f, 1f);
					m_fRimPower = 1f;
					m_fRimIn = 3f;
					m_fHitPower = 0.5f;
					break;
				default:
					return;
			}

			if ("Britevik/matcap" == m_mtDefault.shader.name || "Britevik/CartoonRim" == m_mtDefault.shader.name)
			{
				m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
				m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
				m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
				m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
			}
			else if ("Blame/Cube" == m_mtDefault.shader.name)
			{
				m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
				m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
				m_diffusefPowerDefault = m_mtDefault.GetFloat("_Main");
			}
			
			
			StopCoroutine("BuffDamageProcess");
			// Example: life 3 and special 5 hold the tint for 5 seconds.
			m_fNextStateTime = Mathf.Max(buffData.m_fLifeTime, buffData.m_fSpecialTime);
			m_bBuffDamageProcess = true;
			StartCoroutine("BuffDamageProcess");
		}
	}

	/// <summary>
	/// Stops every coroutine here, flash and tint alike, restores the shared materials and destroys
	/// the collected instances; returns at once when no reference material exists.
	/// </summary>
	public void EndBuffDamageEffect(bool p_bOnlyStop)
	{
		if (null == m_mtDefault)
		{
			return;
		}

		StopAllCoroutines();
		RecoveryMaterial();
		if (null != m_mtTempTest)
		{
			for (int i = 0; i < m_mtTempTest.Count; ++i)
			{
				Destroy(m_mtTempTest[i]);
			}
			m_mtTempTest.Clear();
		}

		// Clearing this lets DamageEffect start flashes again; m_bDamageProcess is left for
		// callers to set.
		m_bBuffDamageProcess = false;
	}

	/// <summary>
	/// Starts a hit flash unless one is running or a timed tint is held. The default-capturing scan
	/// runs only while m_mtDefault is null, so later calls keep the 0.02s step set here.
	/// </summary>
	public void DamageEffect()
	{
		if (true == m_bDamageProcess && false == m_bBuffDamageProcess)
		{
			m_bDamageProcess = false;
			m_fNextStateTime = 0.02f;
			if (0 < m_MeshRenderer.Length)
			{
				m_nArrayCount = m_MeshRenderer.Length - 1;
				if (null == m_mtDefault)
				{

					for (int i = 0; i <= m_nArrayCount; ++i)
					{
						m_rdTemp = m_MeshRenderer[i];

						if (null == m_rdTemp)
						{
							continue;
						}

						// sharedMaterial is read so that capturing the defaults creates no copy.
						// The first renderer with a Britevik or Blame/Cube shader wins. If none
						// matches, m_mtDefault keeps the last non-null material scanned.
						m_mtDefault = m_rdTemp.sharedMaterial;

						if (null == m_mtDefault)
						{
							continue;
						}

						if ("Britevik/matcap" == m_mtDefault.shader.name || "Britevik/CartoonRim" == m_mtDefault.shader.name)
						{
							m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
							m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
							m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
							m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
							m_fNextStateTime = 0.02f;
							break;
						}
						else if ("Blame/Cube" == m_mtDefault.shader.name)
						{
							m_crRimMainColorDefault = m_mtDefault.GetColor("_RimMainColor");
							m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
							m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
							m_diffusefPowerDefault = m_mtDefault.GetFloat("_Main");
							// Blame/Cube steps are slower than Britevik steps (0.05s against
							// 0.02s).
							m_fNextStateTime = 0.05f;
							break;
						}
					}
				}
			}

			StartCoroutine("DamageProcess");
		}
	}

	/// <summary>
	/// Steps 0 to 7 apply the flash values and wait m_fNextStateTime after each. The step that
	/// reaches 8 restores the defaults, frees the copies and sets m_bDamageProcess, which ends the
	/// loop. That gives 7 waits: 7 x 0.02 = 0.14s for Britevik shaders and 7 x 0.05 = 0.35s for
	/// Blame/Cube.
	/// </summary>
	IEnumerator DamageProcess()
	{
		while (!m_bDamageProcess)
		{
			if (m_nDamageStateIndex >= 0 && m_nDamageStateIndex <= 7)
			{
				// Every step writes the same values, so the flash is one held look spaced by the
				// waits, not a fade.
				if ("Blame/Cube" == m_mtDefault.shader.name)
				{
					m_diffusefPower = 3f;
					m_fRimPower = 10f;
				}
				else if ("Britevik/matcap" == m_mtDefault.shader.name || "Britevik/CartoonRim" == m_mtDefault.shader.name)
				{
					if (m_Character.m_CharacterType == eCharacter.eWarrior ||
						m_Character.m_CharacterType == eCharacter.eWizard)
					{
						m_crDamage = new Color(0.298f, 0.278f, 0.255f, 1f);
						m_fRimPower = 0.7f;
						m_fRimIn = 0.65f;
						m_diffusefPower = 0.85f;

					}
					else
					{
						m_crDamage = new Color(0.314f, 0.282f, 0.1725f, 1f);
						m_fRimPower = 1.8f;
						m_fRimIn = 0.5f;
						m_diffusefPower = 1.5f;
					}
				}
			}
			
			m_nDamageStateIndex++;
			// This step only resets the fields; the visible restore comes from RecoveryMaterial,
			// and ProcessMaterialColor is skipped below because m_bDamageProcess is now true.
			if (8 == m_nDamageStateIndex)
			{
				if ("Blame/Cube" == m_mtDefault.shader.name)
				{
					m_crRimMainColor = m_crRimMainColorDefault;
					m_fRimPower = m_fRimPowerDefault;
					m_crDamage = m_crDamageDefault;
					m_diffusefPower = m_diffusefPowerDefault;
				}
				else
				{
					m_crDamage = m_crDamageDefault;
					m_fRimPower = m_fRimPowerDefault;
					m_diffusefPower = m_diffusefPowerDefault;
				}
				m_nDamageStateIndex = 0;
				m_bDamageProcess = true;

				RecoveryMaterial();
				if (null != m_mtTempTest)
				{
					for (int i = 0; i < m_mtTempTest.Count; ++i)
					{
						Destroy(m_mtTempTest[i]);
					}
					m_mtTempTest.Clear();
				}
			}

			if (false == m_bDamageProcess)
			{
				ProcessMaterialColor();

				if (0 == m_nDamageStateIndex)
				{
					StopCoroutine("DamageProcess");
				}
				yield return new WaitForSeconds(m_fNextStateTime);
			}
		}
	}

	/// <summary>
	/// Applies the current values once, holds them for m_fNextStateTime, then restores everything
	/// through EndBuffDamageEffect.
	/// </summary>
	IEnumerator BuffDamageProcess()
	{
		ProcessMaterialColor();

		yield return new WaitForSeconds(m_fNextStateTime);

		EndBuffDamageEffect(false);
	}

	/// <summary>
	/// Writes the current values onto the material instances of each stored renderer. Britevik
	/// materials get _RimColor, _Diffuse_power, _RimPower and _RimIn; Blame/Cube gets _RimColor,
	/// _RimPower, _RimMainColor and _Main. Other recognized shaders are instanced and tracked but
	/// left unchanged.
	/// </summary>
	void ProcessMaterialColor()
	{
		Dictionary<Renderer, Material[]>.Enumerator it = m_DefaultMaterial.GetEnumerator();
		while (it.MoveNext())
		{
			m_nArrayCount2 = it.Current.Value.Length - 1;
			for (int i = m_nArrayCount2; i >= 0; --i)
			{
				m_mtTempTest.Add(it.Current.Key.materials[i]);
				if (null != m_mtTempTest[m_mtTempTest.Count - 1])
				{
					if ("Britevik/matcap" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name || "Britevik/CartoonRim" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name)
					{
						m_mtTempTest[m_mtTempTest.Count - 1].SetColor("_RimColor", m_crDamage);
						m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
						m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_RimPower", m_fRimPower);
						m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_RimIn", m_fRimIn);
					}
					if ("Blame/Cube" == m_mtTempTest[m_mtTempTest.Count - 1].shader.name)
					{
						m_mtTempTest[m_mtTempTest.Count - 1].SetColor("_RimColor", m_crDamage);
						m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_RimPower", m_fRimPower);
						m_mtTempTest[m_mtTempTest.Count - 1].SetColor("_RimMainColor", m_crRimMainColor);
						m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Main", m_diffusefPower);
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts the stored shared materials back on each renderer that has an entry; renderers without
	/// one keep what they have. One material goes through .material, more than one through
	/// .materials.
	/// </summary>
	public void RecoveryMaterial()
	{
		for (int j = 0; j < m_MeshRenderer.Length; ++j)
		{
			if (m_DefaultMaterial.ContainsKey(m_MeshRenderer[j]))
			{
				if (1 == m_DefaultMaterial[m_MeshRenderer[j]].Length)
				{
					m_MeshRenderer[j].material = m_DefaultMaterial[m_MeshRenderer[j]][0];
				}
				else
				{
					m_MeshRenderer[j].materials = m_DefaultMaterial[m_MeshRenderer[j]];
				}
			}
		}
	}

	/// <summary>
	/// Must be set before SetMeshRenderer(List) and the effect methods, which read the character
	/// type.
	/// </summary>
	public CharacterBase Character
	{
		set
		{
			m_Character = value;
		}
		get
		{
			return m_Character;
		}
	}

	/// <summary>
	/// Replaces the renderer at Index, which must be in range, with p_meshReneres when the old one
	/// uses a recognized shader, moving its dictionary entry and taking material j of the new
	/// renderer as m_mtDefault. After a match the slot holds the new renderer, so the loop goes on
	/// over its materials, and the Remove before Add keeps a repeat match from adding the key
	/// twice.
	/// </summary>
	public void SetMeshRenderer(Renderer p_meshReneres, int Index)
	{
		if (0 < m_MeshRenderer.Length)
		{
			for (int j = 0; j < m_MeshRenderer[Index].sharedMaterials.Length; ++j)
			{
				if (null != m_MeshRenderer[Index].sharedMaterials[j])
				{
					if ("Blame/NoCube" == m_MeshRenderer[Index].sharedMaterials[j].shader.name ||
					  "Blame/Cube" == m_MeshRenderer[Index].sharedMaterials[j].shader.name ||
					  "Blame/NPCCube" == m_MeshRenderer[Index].sharedMaterials[j].shader.name ||
					  "Britevik/matcap" == m_MeshRenderer[Index].sharedMaterials[j].shader.name ||
					  "Britevik/CartoonRim" == m_MeshRenderer[Index].sharedMaterials[j].shader.name)
					{
						m_DefaultMaterial.Remove(m_MeshRenderer[Index]);

						m_DefaultMaterial.Add(p_meshReneres, p_meshReneres.sharedMaterials);
						m_mtDefault = p_meshReneres.sharedMaterials[j];
						m_MeshRenderer[Index] = p_meshReneres;
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies the list and builds m_DefaultMaterial anew; each renderer is stored once, at its
	/// first recognized material, and m_mtDefault ends as that material of the last such renderer.
	/// With an empty list, m_DefaultMaterial keeps its old value.
	/// </summary>
	public void SetMeshRenderer(List<Renderer> p_meshReneres)
	{
		m_MeshRenderer = new Renderer[p_meshReneres.Count];
		for (int i = 0; i < m_MeshRenderer.Length; ++i)
		{
			m_MeshRenderer[i] = p_meshReneres[i];
		}

		if (0 < m_MeshRenderer.Length)
		{
			m_DefaultMaterial = new Dictionary<Renderer, Material[]>();

			for (int i = 0; i < m_MeshRenderer.Length; ++i)
			{
				for (int j = 0; j < m_MeshRenderer[i].sharedMaterials.Length; ++j)
				{
						if (null != m_MeshRenderer[i].sharedMaterials[j])
						{
							if ("Blame/NoCube" == m_MeshRenderer[i].sharedMaterials[j].shader.name || 
							  "Blame/Cube" == m_MeshRenderer[i].sharedMaterials[j].shader.name ||
							  "Blame/NPCCube" == m_MeshRenderer[i].sharedMaterials[j].shader.name ||
							  "Britevik/matcap" == m_MeshRenderer[i].sharedMaterials[j].shader.name ||
							  "Britevik/CartoonRim" == m_MeshRenderer[i].sharedMaterials[j].shader.name)
							{
								m_DefaultMaterial.Add(m_MeshRenderer[i], m_MeshRenderer[i].sharedMaterials);

								m_mtDefault = m_MeshRenderer[i].sharedMaterials[j];

								if (eCharacter.eHERONPC == m_Character.m_CharacterType)
								{
									// This sets _RenderBehindColor on the shared material itself,
									// so every renderer using that asset shows it.
									m_mtDefault.SetColor("_RenderBehindColor", new Color(0.9176f, 0.8745f, 0.2706f, 1f));
								}

								break;
							}
						}
				}
			}
		}
	}

	public void InitMaterial()
	{
	}

	public Renderer[] MeshRenderer
	{
		get
		{
			return m_MeshRenderer;
		}
	}

	/// <summary>
	/// Overrides the base hook with no work; material instances are freed by the cleanup paths
	/// above instead.
	/// </summary>
	protected override void Destroy()
	{
	}
}
