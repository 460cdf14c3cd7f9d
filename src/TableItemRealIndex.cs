/*
 * Stores a real index and a wrap index per item as plain properties, with no range checks.
 */
using UnityEngine;

public class TableItemRealIndex : MonoBehaviour
{
    int m_nRealIndex;
    int m_nWrapIndex;

    public int nRealIndex
    {
        get
        {
            return m_nRealIndex;
        }
        set
        {
            m_nRealIndex = value;
        }
        
    }

    public int nWrapIndex
    {
        get
        {
            return m_nWrapIndex;
        }
        set
        {
            m_nWrapIndex = value;
        }
    }
}
