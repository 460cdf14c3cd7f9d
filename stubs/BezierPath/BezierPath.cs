// Stand-in for the BezierPath script (a path of joined cubic Bezier curves): control points in, drawing points out.
using System.Collections.Generic;
using UnityEngine;

public class BezierPath
{
    const float MINIMUM_SQR_DISTANCE = 0.01f, DIVISION_THRESHOLD = -0.99f;
    List<Vector3> controlPoints = new List<Vector3>();

    // Every three points after the first make one curve: p0, handle, handle, p3.
    public void SetControlPoints(List<Vector3> newControlPoints) { controlPoints = new List<Vector3>(newControlPoints); }

    // Points along the curves, subdivided until each piece is almost straight.
    public List<Vector3> GetDrawingPoints2()
    {
        List<Vector3> drawingPoints = new List<Vector3>();
        for (int c = 0; c < (controlPoints.Count - 1) / 3; c++)
        {
            List<Vector3> points = new List<Vector3> { CalculateBezierPoint(c, 0f), CalculateBezierPoint(c, 1f) };
            FindDrawingPoints(c, 0f, 1f, points, 1);
            if (c != 0) points.RemoveAt(0);
            drawingPoints.AddRange(points);
        }
        return drawingPoints;
    }

    int FindDrawingPoints(int curveIndex, float t0, float t1, List<Vector3> points, int insertionIndex)
    {
        Vector3 left = CalculateBezierPoint(curveIndex, t0), right = CalculateBezierPoint(curveIndex, t1);
        if ((left - right).sqrMagnitude < MINIMUM_SQR_DISTANCE) return 0;
        float tMid = (t0 + t1) / 2f;
        Vector3 mid = CalculateBezierPoint(curveIndex, tMid);
        Vector3 leftDirection = (left - mid).normalized, rightDirection = (right - mid).normalized;
        if (Vector3.Dot(leftDirection, rightDirection) > DIVISION_THRESHOLD || Mathf.Abs(tMid - 0.5f) < 0.0001f)
        {
            int pointsAddedCount = FindDrawingPoints(curveIndex, t0, tMid, points, insertionIndex);
            points.Insert(insertionIndex + pointsAddedCount, mid);
            pointsAddedCount++;
            pointsAddedCount += FindDrawingPoints(curveIndex, tMid, t1, points, insertionIndex + pointsAddedCount);
            return pointsAddedCount;
        }
        return 0;
    }

    Vector3 CalculateBezierPoint(int curveIndex, float t)
    {
        int i = curveIndex * 3;
        Vector3 p0 = controlPoints[i], p1 = controlPoints[i + 1], p2 = controlPoints[i + 2], p3 = controlPoints[i + 3];
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }
}
