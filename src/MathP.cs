using UnityEngine;
using System.Linq;

/// <summary>
/// Stateless vector and angle helpers. Angles are in radians for RotateVector and in degrees
/// everywhere else.
/// </summary>
public static class MathP
{
    /// <summary>
    /// Gets a point's distance from the infinte line that passes through the line segment defined by LineStart and LineEnd
    /// </summary>
    /// <param name="Point">Point whose distance from the line is measured</param>
    /// <param name="LineStart">Start of line segment</param>
    /// <param name="LineEnd">End of line segment</param>
    public static float PointToLineDistance(Vector2 Point, Vector2 LineStart, Vector2 LineEnd)
    {
        //http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html
        return Mathf.Abs((LineEnd.x - LineStart.x) * (LineStart.y - Point.y) - (LineStart.x - Point.x) * (LineEnd.y - LineStart.y)) /
            Mathf.Sqrt(Mathf.Pow(LineEnd.x - LineStart.x, 2) + Mathf.Pow(LineEnd.y - LineStart.y, 2));
    }

    /// <summary>
    /// Rotates a vector by the amount given in radians
    /// </summary>
    /// <param name="Vector">Vector to rotate</param>
    /// <param name="angle">Angle in Radians</param>
    /// <returns>The rotated vector</returns>
    public static Vector2 RotateVector(Vector2 Vector, float angle)
    {
        // This is the 2D rotation matrix; a positive angle turns from x toward y. Example: (1,0)
        // rotated by pi/2 gives (0,1), up to float rounding.
        Vector2 r; // Result Vector
        r.x = Vector.x * Mathf.Cos(angle) - Vector.y * Mathf.Sin(angle);
        r.y = Vector.y * Mathf.Cos(angle) + Vector.x * Mathf.Sin(angle);
        return r;
    }

    /// <summary>
    /// Rotate vector around a given axis
    /// </summary>
    /// <param name="rotationVector"> The vector to rotate</param>
    /// <param name="aroundVector">Axis to rotate around</param>
    /// <param name="angle">Angle in degrees</param>
    public static Vector3 RotateVector3Around(Vector3 rotationVector, Vector3 aroundVector, float angle)
    {
        // The angle is in degrees here, unlike RotateVector.
        return Quaternion.AngleAxis(angle, aroundVector) * rotationVector;
    }

    /// <summary>
    /// Samples the curve just either side of T and returns the unit direction between the two
    /// points; x is the time axis. Example: slope 1 at T gives about (0.707, 0.707).
    /// </summary>
    public static Vector2 GetTangentOnAnimCurve(AnimationCurve AC, float T)
    {
        // The step size cancels out in the normalisation, so only the direction of the result
        // depends on the curve.
        float delta = 0.00001f;

        Vector2 A = new Vector2(T - delta, AC.Evaluate(T - delta));
        Vector2 B = new Vector2(T + delta, AC.Evaluate(T + delta));
        return (B - A).normalized;


    }

    /// <summary>
    /// Expects a unit-length normal, because v - 2(v·n)n assumes it. Example: (1,-1) against normal
    /// (0,1) gives (1,1).
    /// </summary>
    public static Vector2 ReflectVector(Vector2 vector, Vector2 normal)
    {
        return vector - 2 * Vector2.Dot(vector, normal) * normal;
    }

    /// <summary>
    /// Maps 2D x/y onto the 3D x/z plane, so the 3D overload can sign the angle about world up.
    /// </summary>
    public static float FullAngle(Vector2 from, Vector2 to)
    {
        return FullAngle(new Vector3(from.x, 0, from.y), new Vector3(to.x, 0, to.y));
    }

    /// <summary>
    /// Returns a signed angle in degrees, from -180 to 180. Vector3.Angle supplies the size and the
    /// cross product supplies the sign.
    /// </summary>
    public static float FullAngle(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        float sign = Vector3.Dot(Vector3.up, Vector3.Cross(from, to));
        // An upward cross product gives a negative result. Example: from (1,0,0) to (0,0,1) the
        // cross product is (0,-1,0), so the result is +90.
        if (sign > 0)
            return -angle;
        else
            return angle;
    }

    public static Vector3 RemoveYAxis(Vector3 vector)
    {
        return new Vector3(vector.x, 0, vector.z);
    }

    /// <summary>
    /// Swaps through a running sum instead of a temporary. Example: a=2, b=5 gives a=7, then b=2,
    /// then a=5.
    /// </summary>
    public static void SwapFloats(ref float a, ref float b)
    {
        a = a + b;
        b = a - b;
        a = a - b;
    }
}
