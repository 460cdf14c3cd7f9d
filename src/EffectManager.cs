/*
 * Spawns particle effects by instantiating them and starting every ParticleSystem inside.
 * CreateEffect loads a named effect and attaches it under a bone of a given object.
 * Instantiate_CreateEffect clones an existing object beside the original. Both store the latest
 * spawn in PlayEffect, replacing the earlier reference. The singleton getter runs Initialize on
 * creation, so createEffectList exists before use.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class Effect
{
    public GameObject effObj;
}

public class createEffect
{
    public GameObject prefab;
    public Transform transform;
    public Vector3 localPos = new Vector3(0, 0, 0);
    public Vector3 localRot = new Vector3(0, 0, 0);
    public bool player;
    public bool isCreateAfterParentDrop;
    public float PlayTime;
};

public class EffectManager : IxbeTra
{
     private static EffectManager m_Instance;
     public static EffectManager instance 
     {
        get
		{
            // Uses the same null test as DamageUIManager: a missing reference, or a destroyed
            // component while MainManager exists, leads to a new instance.
            if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if(MainManager.instance != null)
                {
                    m_Instance = CreateManager( typeof(EffectManager).Name ).AddComponent<EffectManager>();
                }
                else
                {
                    m_Instance = new EffectManager();
                }
                m_Instance.Initialize();
            }
            
            return m_Instance;
        }
    }
    public List<createEffect> createEffectList;
	public createEffect effectList;
	public createEffect PlayEffect;
    
    public override void Initialize()
    {
        base.Initialize();
        createEffectList = new List<createEffect>();
        
    }
    public void CreateEffect(string name, string BoneName, GameObject obj)
    {
        Vector3 Pos = new Vector3(0,0,0);
        PlayEffect = new createEffect();
        string orgName = "FX/" + name;
        PlayEffect.prefab = KSResource.Instantiate(orgName);
        // Saves the prefab's own local position so it can be restored after reparenting, because
        // setting parent keeps the world position.
        Pos = PlayEffect.prefab.transform.localPosition;
        PlayEffect.prefab.transform.parent = obj.transform.FindChild(BoneName);
        Transform[] AllBoneObj = obj.GetComponentsInChildren<Transform>();
        // Scans obj and its active descendants, obj first, and parents the effect to the first
        // transform whose name contains BoneName. An empty BoneName therefore matches obj itself.
        // The particles are started only when a match is found.
        for (int boneIndex = 0; boneIndex < AllBoneObj.Length; boneIndex++)
        {
            if (AllBoneObj[boneIndex].name.Contains(BoneName))
            {
                PlayEffect.prefab.transform.parent = AllBoneObj[boneIndex].transform;
                PlayEffect.prefab.transform.localPosition = Pos;
                ParticleSystem[] pSystems = PlayEffect.prefab.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem child in pSystems)
                {
                    child.Play();
                }
                break;
            }
        }
        
    }
    public void EffectListPlay(int EffectIndex,int skillIndex,GameObject obj)
    {
    }
    public void Instantiate_CreateEffect(GameObject obj)
    {
        PlayEffect = new createEffect();
        // The clone takes the source's parent, local position and local rotation, so it appears in
        // the same place.
        PlayEffect.prefab = Instantiate(obj);
        PlayEffect.prefab.transform.parent = obj.transform.parent;
        PlayEffect.prefab.transform.localPosition = obj.transform.localPosition;
        PlayEffect.prefab.transform.localRotation = obj.transform.localRotation;
        ParticleSystem[] pSystems = PlayEffect.prefab.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem child in pSystems)
        {
            child.Play();
        }
    }
}
