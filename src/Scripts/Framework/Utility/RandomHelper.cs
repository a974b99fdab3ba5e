/*
 * Random picks built on UnityEngine.Random.
 */
using System.Collections.Generic;

public class RandomHelper
{
    // [min, max)
    public static int GetRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    // 随机取一个与前面不同的值,都相同时随便取一个
    public static string GetRandom(List<string> data, params string[] except)
    {
        // Example: data [a, b] with except a leaves [b]. With except a and b nothing is left, so
        // any item of the full list can be picked. An empty data list makes the indexing throw.
        List<string> left = data.FindAll(s => System.Array.IndexOf(except, s) < 0);
        if (left.Count == 0)
        {
            left = data;
        }
        return left[GetRandom(0, left.Count)];
    }
}
