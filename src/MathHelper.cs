/*
 * SetY returns the given vector with only its y component replaced.
 */
using UnityEngine;

public static class MathHelper {
    public static Vector3 SetY(Vector3 v, float y) {
        v.y = y;
        return v;
    }
}
