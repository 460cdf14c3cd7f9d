/*
 * Keeps one load sequence per preload segment, plus a table of UI components still waiting for
 * data. Initialize builds a sequence for every segment and gives each one this object's
 * single-argument ComponentInitialize as its callback. During PreloadLevel, a sequence adds
 * components to the shared table and then calls back. Each callback initializes one pending
 * component and removes it from the table.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class PreloadComponent : IxbeTra
{
    #region MemberVariable

    private static PreloadComponent m_Instance;

    private SceneManager m_kSceneManager;
    private InGameManager m_kInGameManager;

    private Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> m_dicComponentInitialize;

    private Dictionary<EPreloadSegment, PreloadSequence> m_dicSequence;
    #endregion;

    public static PreloadComponent instance {
        get { 
            // Casting to object catches a true null reference. The plain test uses Unity's
            // overloaded equality, which also counts a destroyed object as null, so a destroyed
            // instance is rebuilt.
            if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))  {
                if (MainManager.instance != null) {
                    m_Instance = CreateManager(typeof(PreloadComponent).Name).AddComponent<PreloadComponent>();
                }
                else {
                    m_Instance = new PreloadComponent();
                }
            }
            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_kSceneManager = SceneManager.instance;
        m_kInGameManager = InGameManager.instance;
        
        m_dicSequence = new Dictionary<EPreloadSegment, PreloadSequence>();
        m_dicComponentInitialize = new Dictionary<SceneManager.eCOMPONENT, IComponentInitialize>();
        
        PreloadSequence kSeauence = null;

        // Init is called on each factory result, so every enum value needs a case in the factory.
        foreach (EPreloadSegment eSegment in System.Enum.GetValues(typeof(EPreloadSegment)))
        {
            //Factory를 통해 Sequeuence 생성, ComponentInitializee delegate에 함수를 등록
            kSeauence = PreloadSequenceFactory.Create(eSegment, m_kSceneManager, m_kInGameManager, ComponentInitialize);
            kSeauence.Init();
            m_dicSequence.Add(eSegment, kSeauence);
        }
    }

    /// <summary>
    /// 컴포넌트 로드
    /// </summary>
    public void PreloadLevel(EPreloadSegment ePreloadSegment)
    {
        // An unknown segment, or any segment after Clear, throws KeyNotFoundException here.
        m_dicSequence[ePreloadSegment].Load(m_dicComponentInitialize);
    }

    /// <summary>
    /// 컴포넌트 데이터 채워넣기 처리
    /// </summary>
    public void ComponentInitialize(SceneManager.eCOMPONENT eComponent)
    {
        if (!m_dicComponentInitialize.ContainsKey(eComponent))
            return;
        
        m_dicComponentInitialize[eComponent].ComponentInitialize();
        // Removing the entry makes repeat calls no-ops and lets a later load add this component
        // again.
        m_dicComponentInitialize.Remove(eComponent);
    }

    /// <summary>
    /// 특정 캐릭터의 컴포넌트 데이터 채워넣기 처리
    /// </summary>
    public void ComponentInitialize(SceneManager.eCOMPONENT eComponent, CharacterBase kCharacterBase)
    {
        if (!m_dicComponentInitialize.ContainsKey(eComponent))
            return;

        m_dicComponentInitialize[eComponent].ComponentInitialize(kCharacterBase);
        m_dicComponentInitialize.Remove(eComponent);
    }

    public void Clear()
    {
        m_dicComponentInitialize.Clear();
        m_dicSequence.Clear();
    }

    void OnDestroy()
    {
        Clear();
        // Clearing the static reference makes the instance getter create a new object next time.
        m_Instance = null;
    }
}
