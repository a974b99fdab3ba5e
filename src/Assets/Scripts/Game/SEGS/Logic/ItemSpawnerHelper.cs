/*
 * Computes _count points on a projectile arc. The launch speed is chosen so that, on flat ground,
 * a throw at _angle degrees lands _length ahead. _velocity is then added to that launch velocity,
 * and the points are sampled at equal time steps under _gravity.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemSpawnerHelper
{
    public enum AlignMode
    {
        HalfCircle,
    }

    // 抛物线上的金币位置: 以_angle角抛出, 在_length远处落回, 按时间均分(_step倍), _width为横向偏移
    public static List<Vector3> GenerateGoldPositions(AlignMode _mode, Vector3 _start, int _count, float _angle, float _step, float _length, float _gravity, Vector3 _velocity, float _width)
    {
        List<Vector3> lst = new List<Vector3>();
        switch (_mode)
        {
            case AlignMode.HalfCircle:
                float rad = _angle * Mathf.Deg2Rad;
                // Speed comes from the range formula R = v²·sin(2θ)/g. E.g. length 10, gravity 10,
                // angle 45 give speed √10 ≈ 3.16, i.e. (0, 2.24, 2.24) before _velocity is added.
                Vector3 v = _velocity + new Vector3(0, Mathf.Sin(rad), Mathf.Cos(rad)) * Mathf.Sqrt(_length * _gravity / Mathf.Sin(2 * rad));
                // Flight time is 2·v.y/g; in the example, 2·2.24/10 ≈ 0.447 s.
                float time = 2 * v.y / _gravity;
                // A _count of zero or less returns an empty list.
                for (int i = 1; i <= _count; i++)
                {
                    // i starts at 1, so no point is placed at _start. With _step 1 the last point
                    // falls at the landing time; e.g. _count 4 samples at ¼, ½, ¾ and 1 of the
                    // flight.
                    float t = time * i / _count * _step;
                    lst.Add(_start + v * t + Vector3.down * (0.5f * _gravity * t * t) + Vector3.right * (_width * i / _count));
                }
                break;
        }
        return lst;
    }
}
