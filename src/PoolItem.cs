using System;
using System.Collections.Generic;

/// <summary>
/// Base for pooled objects. bAlloc marks an item as handed out, and bUsePool marks one obtained
/// through ObjectNew.
/// </summary>
public abstract class PoolItem
{

    public bool bAlloc;
    public bool bUsePool;

    public abstract void Init();
}


/// <summary>
/// 
///  생성자에 new 로 Item객체를 생성하한 함수를 보낸다. 
///  이후 처음 ObjectNew을 하면 Item객체를 배열 설정 수 만큼 만든다
///  이후 ObjectNew 를 하면 미리 만들어놓은 리스트상의 Item객체를 반환한다
///  단, 넘겨받는 Item객체는 Init함수를 통해 초기화 된다. 
/// 
/// </summary>
/// <typeparam name="T"></typeparam>
public class ObjectPool<T> where T : PoolItem
{
    readonly List<T> m_AllocList = new List<T>();

    /** 생성 함수 */
    Func<T> newFunc;

    /*** 생성자 */
    public ObjectPool(Func<T> p_CreateFunc, int p_iAllocCount)
    {
        // 생성 함수 맵핑
        newFunc = p_CreateFunc;

        // Preallocated items keep bAlloc false, so the first ObjectNew calls reuse them before the
        // pool grows.
        for (int i = 0; i < p_iAllocCount; ++i)
        {
            T t = newFunc();
            t.Init();
            m_AllocList.Add(t);
        }
    }

    public T ObjectNew()
    {
        for (int i = 0; i < m_AllocList.Count; i++)
        {
            if (!m_AllocList[i].bAlloc)
            {
                m_AllocList[i].bAlloc = true;
                m_AllocList[i].bUsePool = true;

                // Init runs on every reuse, so state left from the previous user is reset before
                // the item is returned.
                m_AllocList[i].Init();

                return m_AllocList[i];
            }
        }

        /** 할당할 객체가 없으면 새로할당 */
        T t1 = newFunc();
        // When every item is allocated the pool grows without limit. The new item is appended, so
        // later lookups and ObjectDelete can find it.
        t1.Init();
        t1.bAlloc = true;
        t1.bUsePool = true;
        m_AllocList.Add(t1);

        return t1;
    }

    /// <summary>
    /// Only clears the flag and the item stays in the list. Items without bUsePool are ignored.
    /// </summary>
    public void ObjectDelete(T p_Item)
    {
        if (!p_Item.bUsePool)
            return;

        for (int i = 0; i < m_AllocList.Count; i++)
        {
            if (m_AllocList[i] == p_Item)
            {
                m_AllocList[i].bAlloc = false;
                break;
            }
        }
    }

    public void Clear()
    {
        m_AllocList.Clear();
    }

    public int MaxSize()
    {
        return m_AllocList.Count;
    }

    /// <summary>
    /// 큐 안에 있는 것인지 확인후 큐버퍼에 메모리 봇사
    /// </summary>
    /// <param name="p_Item"></param>
    /// <returns></returns>
    public T GetObject(T p_Item)
    {
        for (int i = 0; i < m_AllocList.Count; i++)
        {
            if (m_AllocList[i] == p_Item)
            {
                return m_AllocList[i];
            }
        }

        // An item not in the list is swapped for a pooled one. The assignment to the parameter
        // does not reach the caller.
        return (p_Item = ObjectNew());      // 집어넣어라.
    }

    public T GetItem(int idx)
    {
        if (idx < m_AllocList.Count)
        {
            return m_AllocList[idx];
        }
        else
        {
            // An index past the end returns the last item. An empty pool throws here.
            return m_AllocList[m_AllocList.Count - 1];
        }
    }
}
