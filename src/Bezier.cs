/*
 * Quadratic Bézier helpers. Curve blends three points with weights (1-t)², 2(1-t)t and t² on each
 * axis. Control builds a control point from a point the curve should bend toward.
 */
using UnityEngine;

public static class Bezier {
	public static float Curve(float from, float control, float to, float t) {
		return ((1f - t) * (1f - t)) * from + 2f * (1f - t) * t * control + (t * t) * to;
	}
    public static Vector3 Curve(Vector3 from, Vector3 control, Vector3 to, float t) {
		from.x = Curve(from.x, control.x, to.x, t);
		from.y = Curve(from.y, control.y, to.y, t);
		from.z = Curve(from.z, control.z, to.z, t);
		return from;
    }

    public static Vector3 Control(Vector3 from, Vector3 to, Vector3 curve) {
        Vector3 v = Vector3.Normalize(to - from);
		float proj = Vector3.Dot(v, curve - from);
		Vector3 p = from + v * proj; // closest point
		// Doubles the perpendicular offset from the from→to line, because at t = 0.5 the curve
		// reaches only half of the control point's offset.
		return p + (curve - p) * 2f;
	}
}
