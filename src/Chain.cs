/*
 * Draws a chain as a textured LineRenderer between two transforms and rebuilds it every
 * LateUpdate. Ten control points are laid along the straight line from start to end. The current
 * state picks a shared offset table for the eight inner points, and the BezierPath turns the
 * points into the line's vertices. SetStartEnd sets the endpoints and the state, and m_bCutChain
 * decides whether the pull-back state applies. Start must run first, because it fetches the
 * LineRenderer and fills the static offset tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chain : MonoBehaviour {

    public Transform startPoint;
    public Transform endPoint;
    public Transform tmpObj;
    public Transform endObj;

    private LineRenderer laserLine;
    private float m_fDistance;
    public bool m_bCutChain = false;

    public CHAIN_STATE m_eState = CHAIN_STATE.eTHROWBEFORE;

    public float m_fOneLength = 0.5f;

    BezierPath m_Bezier = new BezierPath();
    List<Vector3> m_Points = new List<Vector3>();

    /// <summary>
    /// These offset tables are shared by every Chain and filled only by the first Start that finds
    /// them empty. Only entries 1 to 8 are read, and each is scaled by 0.5.
    /// </summary>
    private static List<Vector3> m_ThrowCurve = new List<Vector3>();
    private static List<Vector3> m_PullCurve = new List<Vector3>();

    void Start()
    {
        laserLine = GetComponent<LineRenderer>();
        laserLine.SetWidth(0.3f, 0.3f);
        laserLine.material.mainTextureScale = new Vector2(1, 1);

        if (m_ThrowCurve.Count == 0)
        {
            m_ThrowCurve.Add(new Vector3(0.0f, 0.0f, 0.0f));
            m_ThrowCurve.Add(new Vector3(0.2f, 0.0f, 0.0f));
            m_ThrowCurve.Add(new Vector3(0.5f, 1.4f, 0.0f));
            m_ThrowCurve.Add(new Vector3(0.0f, 0.2f, 0.4f));
            m_ThrowCurve.Add(new Vector3(0.0f, -0.7f, 0.5f));
            m_ThrowCurve.Add(new Vector3(0.0f, -0.8f, 0.4f));
            m_ThrowCurve.Add(new Vector3(0.3f, 0.0f, 0.0f));
            m_ThrowCurve.Add(new Vector3(0.1f, 0.9f, 0.0f));
            m_ThrowCurve.Add(new Vector3(0.0f, 0.0f, 0.1f));
            m_ThrowCurve.Add(new Vector3(0.0f, 0.0f, 0.0f));
        }
        if (m_PullCurve.Count == 0)
        {
            m_PullCurve.Add(new Vector3(0.0f, 0.0f, 0.0f));
            m_PullCurve.Add(new Vector3(0.0f, 0.3f, 0.1f));
            m_PullCurve.Add(new Vector3(0.0f, 0.5f, 0.2f));
            m_PullCurve.Add(new Vector3(0.0f, 0.7f, 0.3f));
            m_PullCurve.Add(new Vector3(0.0f, 0.85f, 0.2f));
            m_PullCurve.Add(new Vector3(0.0f, 0.5f, 1.0f));
            m_PullCurve.Add(new Vector3(0.1f, 0.3f, 0.0f));
            m_PullCurve.Add(new Vector3(0.2f, 0.2f, 0.0f));
            m_PullCurve.Add(new Vector3(0.1f, 0.1f, 0.0f));
            m_PullCurve.Add(new Vector3(0.0f, 0.0f, 0.0f));
        }
    }

    void LateUpdate()
    {
        m_fDistance = Vector3.Distance(startPoint.position, endPoint.position);
        // Tiles the texture once per m_fOneLength of chain so it is not stretched: a 5-unit chain
        // with 0.5 per tile gets a scale of 10.
        laserLine.material.mainTextureScale = new Vector2(m_fDistance / m_fOneLength, 1.0f);

        float fDistanceZ = m_fDistance / 10.0f;
        Vector3 dirPos = (endPoint.position - startPoint.position).normalized;

        m_Points.Clear();

        m_Points.Add(startPoint.position);

        Vector3 dirPoint = startPoint.position;
        Vector3 posZ = new Vector3(dirPoint.x, startPoint.position.y, startPoint.position.z);
        // Places the inner points at one to eight tenths of the distance. For a 10-unit chain they
        // sit 1 to 8 units from the start, and endPoint follows at 10, giving ten control points
        // in all.
        for (int i = 1; i < 9; ++i)
        {
            posZ += dirPos * fDistanceZ;

            switch (m_eState)
            {
                case CHAIN_STATE.eTHROWBEFORE:
                    m_Points.Add(posZ + m_ThrowCurve[i] * 0.5f);
                    break;

                case CHAIN_STATE.eTHROW:
                case CHAIN_STATE.eHOLDING:
                    m_Points.Add(posZ);
                    break;

                case CHAIN_STATE.eBACK:
                    m_Points.Add(posZ + m_PullCurve[i] * 0.5f);
                    break;
            }
        }

        m_Points.Add(endPoint.position);

        m_Bezier.SetControlPoints(m_Points);
        this.SetLinePoints(m_Bezier.GetDrawingPoints2());
    }

    /// <summary>
    /// A cut chain always goes to eBACK. Otherwise a requested eBACK is held as eHOLDING, so this
    /// method reaches eBACK only through m_bCutChain.
    /// </summary>
    public void SetStartEnd(CHAIN_STATE p_State, Transform p_Start, Transform p_End)
    {
        if (m_bCutChain)
        {
            p_State = CHAIN_STATE.eBACK;
        }
        else
        {
            if (p_State == CHAIN_STATE.eBACK)
            {
                p_State = CHAIN_STATE.eHOLDING;
            }
        }

        m_eState = p_State;
        startPoint = p_Start;
        endPoint = p_End;
    }

    void SetLinePoints(List<Vector3> drawingPoints)
    {
        laserLine.SetVertexCount(drawingPoints.Count);

        for (int i = 0; i < drawingPoints.Count; ++i)
        {
            laserLine.SetPosition(i, drawingPoints[i]);
        }
    }

}
