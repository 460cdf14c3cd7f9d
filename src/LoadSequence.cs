using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 구간별 컴포넌트 로드
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class LoadSequence<T> where T : IConvertible
{
    protected T m_kSegment;
	
    /// <summary>
    /// 초기화
    /// </summary>
    public abstract void Init();
    
    /// <summary>
    /// 준비
    /// </summary>
    protected abstract void OnInitialize();

    /// <summary>
    /// 리셋
    /// </summary>
    public abstract void Reset();
    
    /// <summary>
    /// 리셋
    /// </summary>
    public abstract void OnReset();
    
    /// <summary>
    /// 로드
    /// </summary>
    public abstract void Load(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize);
    
    /// <summary>
    /// 로드
    /// </summary>
    protected abstract void OnLoad(Dictionary<SceneManager.eCOMPONENT, IComponentInitialize> dicComponentInitialize);

    /// <summary>
    /// 클로즈
    /// </summary>
    protected abstract void Close();

    /// <summary>
    /// 클로즈
    /// </summary>
    protected abstract void OnClose();

    public LoadSequence(T eSegment)
    {
        m_kSegment = eSegment;
    }

    public T Segment 
    {
        get { return m_kSegment; }
    }

    /// <summary>
    /// 소멸자
    /// </summary>
    ~LoadSequence()
    {
        Close();
    }
}
