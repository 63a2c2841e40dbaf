/*
 * Reduces a width and height to a whole-number aspect ratio such as 16:9, with the width term in x
 * and the height term in y. All four overloads run the same search, and the debug ones also log
 * the result.
 */
using UnityEngine;

public static class AspectRatio
{
    public static Vector2 GetAspectRatio(int x, int y)
    {
        float ratio = (float)x / y;

        int multiplier = 0;

        while (true)
        {
            multiplier++;

            // Stops at the smallest multiplier that makes the ratio a whole number to two
            // decimals. For 1920x1080 the ratio is 1.7777; multiplier 1 gives 1.78 against 2, 2
            // gives 3.56 against 4, and the first match is 9, giving 16.00, so the result is (16,
            // 9).
            if (System.Math.Round(ratio * multiplier, 2) == Mathf.RoundToInt(ratio * multiplier))
                break;
        }
        return new Vector2((float)System.Math.Round(ratio * multiplier, 2), multiplier);
    }

    public static Vector2 GetAspectRatio(Vector2 xy)
    {
        float ratio = xy.x / xy.y;

        int multiplier = 0;

        while (true)
        {
            multiplier++;

            if (System.Math.Round(ratio * multiplier, 2) == Mathf.RoundToInt(ratio * multiplier))
                break;
        }
        return new Vector2((float)System.Math.Round(ratio * multiplier, 2), multiplier);
    }

    public static Vector2 GetAspectRatio(int x, int y, bool debug)
    {
        float ratio = (float)x / y;

        int multiplier = 0;

        while (true)
        {
            multiplier++;

            if (System.Math.Round(ratio * multiplier, 2) == Mathf.RoundToInt(ratio * multiplier))
                break;
        }

        if (debug)
        {
            // Logs the unrounded product, so its last digits may differ slightly from the returned
            // x.
            Debug.Log("Aspect ratio is " + ratio * multiplier + ":" + multiplier + " (Resolution: " + x + "x" + y + ")");
        }

        return new Vector2((float)System.Math.Round(ratio * multiplier, 2), multiplier);
    }

    public static Vector2 GetAspectRatio(Vector2 xy, bool debug)
    {

        float ratio = xy.x / xy.y;

        int multiplier = 0;

        while (true)
        {
            multiplier++;

            if (System.Math.Round(ratio * multiplier, 2) == Mathf.RoundToInt(ratio * multiplier))
                break;
        }

        if (debug)
        {
            Debug.Log("Aspect ratio is " + ratio * multiplier + ":" + multiplier + " (Resolution: " + xy.x + "x" + xy.y + ")");
        }

        return new Vector2((float)System.Math.Round(ratio * multiplier, 2), multiplier);
    }
}
