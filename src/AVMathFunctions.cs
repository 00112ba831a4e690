/*
 * Static 2D helpers for digit grouping, rotation about a point, distances, the angle between two
 * points, degree-radian conversion and a quadratic Bezier point.
 */
using System;
using UnityEngine;

public class AVMathFunctions
{
    /// <summary>
    /// Inserts the separator before every group of three digits, counted from the right. For
    /// 1234567 with ",", the length is 7, so separators go before indices 1 and 4, giving
    /// "1,234,567".
    /// </summary>
    public static string NumberCoder(int yourNum, string seperater)
    {
        string text = string.Empty + yourNum;
        int len = text.Length;
        text = string.Empty;

        for (int i = 0; i < len; i++)
        {
            if ((len - i) % 3 == 0 && i != 0 && text != "-")
            {
                text += seperater;
            }
            text += (string.Empty + yourNum).ToCharArray()[i];
        }
        return text;
    }

    /// <summary>
    /// Rotates p about o by d degrees, counterclockwise with y pointing up: p=(1,0), o=(0,0), d=90
    /// gives about (0,1).
    /// </summary>
    public static Vector2 RotatePoint(Vector2 p, Vector2 o, double d)
    {
        Vector2 newPoint = new Vector2();

        p.x -= o.x;
        p.y -= o.y;

        newPoint.x = (float)(p.x * System.Math.Cos(d * Mathf.Deg2Rad) - p.y * System.Math.Sin(d * Mathf.Deg2Rad));
        newPoint.y = (float)(System.Math.Sin(d * Mathf.Deg2Rad)* p.x + System.Math.Cos(d * Mathf.Deg2Rad) * p.y);

        newPoint.x += o.x;
        newPoint.y += o.y;

        return newPoint;
    }
    public static float DistanceBetweenPoints(Vector2 p1, Vector2 p2)
    {
        System.Double a = (p1.x - p2.x);
        System.Double b = (p1.y - p2.y);
        // Pythagoras Theorem	
	    return Mathf.Sqrt((float)(a * a + b * b));
    }

    /// <summary>
    /// Skips the square root, so distances can be compared cheaply.
    /// </summary>
    public static double DistanceBetweenPointsSqr(Vector2 p1, Vector2 p2)
    {
        System.Double a = (p1.x - p2.x);
        System.Double b = (p1.y - p2.y);
        // Pythagoras Theorem	
        return a * a + b * b;
    }

    /// <summary>
    /// Returns the direction from p2 to p1 in degrees, between -180 and 180: p1=(0,1), p2=(0,0)
    /// gives 90.
    /// </summary>
    public static double AngleBetweenTwoPoints(Vector2 p1, Vector2 p2)
    {
        if( p1.x == p2.x && p1.y == p2.y)
            return 0;

        return Mathf.Atan2(p1.y - p2.y, p1.x - p2.x) * 180 / Mathf.PI;
    }
    internal static float RadiansToDegrees(float p)
    {
        return p / Mathf.PI * 180;
    }
    internal static float DegreesToRadians(float p)
    {
        return p *Mathf.PI/ 180;
    }

    /// <summary>
    /// Progress is a percentage from 0 to 100, turned into a 0–1 fraction. The point comes from
    /// interpolating p1→p2 and p2→p3, then interpolating between those two results. With p1=(0,0),
    /// p2=(1,2), p3=(2,0) and progress 50, the two points are (0.5,1) and (1.5,1), giving (1,1).
    /// </summary>
    public static Vector2 bezierCurvePoint(Vector2 p1, Vector2 p2, Vector2 p3, float progress)
    {
        float t = progress / 100;
        
        float distributionX = p2.x - p1.x;
        float distributionY = p2.y - p1.y;
        Vector2 firstPoint = new Vector2(p1.x + (distributionX * t),
                                                          p1.y + (distributionY * t));
        
        distributionX = p3.x - p2.x;
        distributionY = p3.y - p2.y;
        Vector2 secondPoint = new Vector2(p2.x + (distributionX * t),
                                                          p2.y + (distributionY * t));
       
        distributionX = secondPoint.x - firstPoint.x;
        distributionY = secondPoint.y - firstPoint.y;
        
        return new Vector2(
            firstPoint.x + (distributionX * t),
            firstPoint.y + (distributionY * t));

    }
}
