/*
 * Gives a piecewise-linear curve that maps depth to a percent. The curve is built from points
 * added after an implicit (0, 0), and f interpolates between the two points on either side of a
 * depth.
 */
using System.Collections.Generic;
using UnityEngine;

public class OreGraph {

    List<Vector2> points;

	public OreGraph()
    {
        points = new List<Vector2>();

        addPoint(0, 0f);
    }

    /// <summary>
    /// Points must be added in increasing depth order, because f scans the list in order and stops
    /// at the first point past the depth.
    /// </summary>
    public void addPoint(int depth, float percent)
    {
        points.Add(new Vector2(depth, percent));
    }

    public float f(int depth)
    {

        if (depth == 0)
        {
            return 0f;
        }

        // Depths at or beyond the last point return 0, so the curve ends at the final depth.
        if (depth >= points[points.Count - 1].x)
        {
            return 0f;
        }

        Vector2 pointA = new Vector2(0, 0);
        Vector2 pointB = new Vector2(0, 0);

        for (int i = 0; i < points.Count; i++)
        {
            if ((int)points[i].x == depth)
            {
                return points[i].y;
            } else if ((int)points[i].x > depth)
            {
                pointB = points[i];
                pointA = points[i-1];

                // With points (0,0) and (10,0.5), depth 4 gives m = 0.05 and y = 0.2.
                float m = (pointB.y - pointA.y) / (pointB.x - pointA.x);
                float y = m * (depth - pointA.x) + pointA.y;
                return y;
            }
        }

        return 0f;
    }
}
