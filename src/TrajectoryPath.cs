/*
 * Gives the position along a projectile arc at a chosen time, from a start point, a launch angle
 * in degrees and an initial speed.
 */
using UnityEngine;
public class TrajectoryPath
{
    //Gravity
    private float _g = 29.4f;
    private float PI = Mathf.PI;

    private Vector2 _POS;

    public Vector2 GetTrajectoryPos(Vector2 _originalPos, float _orignalAngle, float _vectoryOriginal, float _atTime)
    {
        _POS.x = _vectoryOriginal * Mathf.Cos(Mathf.Deg2Rad * _orignalAngle) * _atTime + _originalPos.x;
        // Straight upward at speed 10 (angle 90): at t = 1, x stays at the start and y becomes 10
        // − 14.7, which is 4.7 below the start.
        _POS.y = _vectoryOriginal * Mathf.Sin(Mathf.Deg2Rad * _orignalAngle) * _atTime - (_g * _atTime * _atTime) / 2 + _originalPos.y;
        return _POS;
    }
}
