using UnityEngine;

/// <summary>In the air: the player drops at poundSpeed, with no steering or jump, until it lands.</summary>
public class GroundPound : Attack {
    public float poundSpeed = 20;

    protected override bool CanBegin() { return !player.isGrounded; }
    public override bool disableJump { get { return true; } }
    public override float ModifyMaxVelocity(float maxVelocity) { return 0; }
    public override void OnGrounded() { End(); }

    protected override void Begin() {
        base.Begin();
        rigidbody.velocity = MathHelper.SetY(rigidbody.velocity, -poundSpeed);
    }
}
