/*
 * Contract for objects that take a knockback force and recovery time.
 */
using UnityEngine;

public interface IKnockbackable {
    void ApplyKnockback (Vector3 force, float knockOutTime);        
}
