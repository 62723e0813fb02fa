/*
 * Turns a list of (bar index, value) points into positions on this object's LineRenderer. It maps
 * x onto a fixed 1754-unit width and y onto an 862-unit height, relative to a maximum the caller
 * supplies. Points land on bar centres, are sorted by x and are handed to the renderer in one
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class StatsGraph : MonoBehaviour
{
    private const int xScale = 1754;
    private const int yScale = 862;
    public float lineWidth = 0.02f;

    public void CreateGraph(List<Vector2> points, TimeSpan timeSpan, int maxYValue)
    {
        // No points or a non-positive span draws nothing. The span is used only for these checks,
        // not for placing points.
        if (points.Count <= 0 || timeSpan.TotalSeconds <= 0)
        {
            return;
        }

        double totalHours = timeSpan.TotalHours;
        // An infinite hour count is logged but drawing still goes on.
        if (totalHours.Equals(double.PositiveInfinity))
        {
            Debug.LogError("Number calculated too large to use.");
        }

        List<Vector3> ptsToGraph = new List<Vector3>();
        // With 5 points, bars are 350.8 apart, so x=1 maps to 175.4 and x=5 to 1578.6. With a
        // maxYValue of 50, each unit is 17.24 high.
        float distanceBetweenBars = (float)xScale / points.Count;
        float halfBarWidth = distanceBetweenBars / 2;
        float heightOfBar = (float)yScale / maxYValue;
        
        foreach (Vector2 point in points)
        {
            var xPos = distanceBetweenBars * point.x - halfBarWidth;
            var yPos = heightOfBar * point.y;
            ptsToGraph.Add(new Vector3(xPos , yPos, 0));
        }
        
        //Sort our points from lowest to highest x.
        bool unsorted = true;
        bool unsortedFlag;
        
        // Bubble sort: it repeats full passes until one makes no swap, which leaves x ascending.
        while (unsorted)
        {
            unsortedFlag = false;

            for (int i = 1; i < ptsToGraph.Count; i++)
            {
                if (ptsToGraph[i - 1].x > ptsToGraph[i].x)
                {
                    Vector3 temp = ptsToGraph[i];
                    ptsToGraph[i] = ptsToGraph[i - 1];
                    ptsToGraph[i - 1] = temp;
                    unsortedFlag = true;
                }
            }

            if (!unsortedFlag)
            {
                unsorted = false;
            }
        }

        // The LineRenderer must be on the same GameObject; its vertex count is resized to match
        // the points.
        var line = GetComponent<LineRenderer>();
        line.positionCount = ptsToGraph.Count;
        line.sortingLayerName = "Forest";
        line.SetPositions(ptsToGraph.ToArray());    
    }
} 
