/*
 * An Attack that can begin only on the ground and pins the player's speed to dashSpeed as both the
 * upper and lower limit. Update counts the timer down every frame and ends the dash once it
 * reaches zero.
 */
using UnityEngine;

/// <summary>On the ground: the player keeps dashSpeed, forward with no input, for dashTime.</summary>
public class Dash : Attack {
    public float dashSpeed = 15;
    public float dashTime = 0.5f;
    private float timer;

    protected override bool CanBegin() { return player.isGrounded; }
    public override float ModifyMaxVelocity(float maxVelocity) { return dashSpeed; }
    public override float ModifyMinVelocity(float minVelocity) { return dashSpeed; }

    protected override void Begin() {
        base.Begin();
        timer = dashTime;
    }

    protected override void Update () {
        base.Update();
        timer -= Time.deltaTime;
        // Checking activeAttack stops a finished dash timer from ending some other attack.
        if (player.activeAttack == this && timer <= 0)
            End();
    }
}
