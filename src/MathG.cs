/*
 * Small math helpers: a random sign of plus or minus one, and wrapping of angles into the range
 * from -180 to 180 degrees.
 */
using UnityEngine;

public static class MathG
{
    public static float RandomSign => Random.value < 0.5f ? 1 : -1;

    /// <summary>
    /// Return value in range [-180, 180]
    /// </summary>
    public static float GetLessThan180Degree(float angle)
    {
        // Both bounds are inclusive, so 180 and -180 pass unchanged; 370 becomes 10 and -190
        // becomes 170.
        while (angle > 180 || angle < -180)
        {
            if (angle > 180)
            {
                angle -= 360;
            }
            else
            {
                angle += 360;
            }
        }

        return angle;
    }

    public static Vector3 GetLessThan180Degree(Vector3 eulerRotation)
    {
        return new Vector3(GetLessThan180Degree(eulerRotation.x), GetLessThan180Degree(eulerRotation.y), GetLessThan180Degree(eulerRotation.z));
    }
}
