using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers of the game's rules: shuffling a list and solving the lucky spin's quadratic.
/// </summary>
public static class GamePlayProcess
{
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates) with UnityEngine.Random, so a seeded Random gives
    /// the same order every time.
    /// </summary>
    public static void Shuffle(List<int> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Random.Range with ints excludes the upper bound, so j is in 0..i.
            int j = Random.Range(0, i + 1);
            int temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Returns the positive root of a·x² + b·x + c = 0 (the larger root). LuckySpin passes a > 0 and
    /// c &lt; 0, so the roots have opposite signs and the larger one is the start speed it needs.
    /// Returns 0 when the equation has no real root.
    /// </summary>
    public static float giaiPT(float a, float b, float c)
    {
        if (a == 0)
        {
            // Degenerate case: the linear equation b·x + c = 0.
            return b == 0 ? 0 : -c / b;
        }
        float delta = b * b - 4 * a * c;
        if (delta < 0)
        {
            return 0;
        }
        float sqrtDelta = (float)System.Math.Sqrt(delta);
        float x1 = (-b + sqrtDelta) / (2 * a);
        float x2 = (-b - sqrtDelta) / (2 * a);
        return x1 > x2 ? x1 : x2;
    }
}
