/*
 * Drives a physics player from its own input axes by pushing horizontal velocity toward a
 * camera-relative target with force proportional to the gap. A knockback timer scales that push
 * down and lets it recover linearly. Jumps fire on the press edge while a downward ray hits, and
 * early release caps rise speed. Each death from Damageable costs a life and respawns or
 * eliminates the player.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Damageable))]
public class Player : MonoBehaviour, IKnockbackable {
    public int lives = 3;
    public float maxVelocity = 5;
    public float movementForce = 10;
    public float midairForce = 5;
    public float turnSpeed = 4;
    public float minTurnForce = 0.1f;
    public float jumpPower = 10;
    public float jumpRayLength = 1;
    public string playerName = "Player 1";
    public int playerIndex;
    public Attack activeAttack {
        get;
        set;
    }
    public Collider heldProp {get; set;}
    public enum InputMethod {
        Keyboard,
        J1,
        J2,
        J3,
        J4
    };
    public InputMethod inputMethod;

    public Animator animator;

    public AudioClip jumpSound;
    public AudioClip landSound;
    public AudioClip respawnSound;
    public List<AudioClip> stepSounds;
    public AudioClip punchSound;
    public AudioClip bigPunchSound;
    public AudioClip superPunchSound;
    public AudioClip fruitPunchSound;

    private bool wasGrounded = true;

    public Texture icon;
    public GameObject model;
    private Damageable damagable;

    public float fruitPunchThreshold = 100;
    public float superPunchThreshold = 50;
    public float bigPunchThreshold = 10;

    private float knockbackTimerMax;
    private float knockbackTimer;

    public float propDamageSpeedThreshold = 10;
    public float propDamagePerUnitVelocity = 1;

    private float prevJumpAxis = 0;
    public float jumpReleaseMax = 0;

    void Start ()
    {
        heldProp = null;
        damagable = GetComponent<Damageable>();
        damagable.OnDeath += OnDeath;
    }

    public float GetInputAxis(string name) {
        // Axis names join the base name and enum name, for example "Jump:J2", so each input method
        // needs its own axes in the Input Manager.
        return Input.GetAxis(name + ":" + inputMethod.ToString());
    }

    public Vector3 GetInputDirection() {
        Vector3 camForward = Camera.main.transform.forward;
        Vector3 camRight = Camera.main.transform.right;
        // Camera pitch is flattened out and renormalized so looking down does not shrink forward
        // movement.
        camForward.y = 0;
        camRight.y = 0;
        camForward = camForward.normalized;
        camRight = camRight.normalized;

        return GetInputAxis("Horizontal") * camRight + GetInputAxis("Vertical") * camForward;
    }

    public void ApplyKnockback(Vector3 force, float knockbackTime) {
        rigidbody.AddForce(force);

        knockbackTimerMax = knockbackTime;
        knockbackTimer = knockbackTime;
    }

    /// <summary>
    /// Grounded means a straight-down ray from the pivot hits any collider within jumpRayLength.
    /// </summary>
    public bool isGrounded {
        get {
            RaycastHit hit;
            return Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, jumpRayLength);
        }
    }

	void Update () {
        Vector3 forceDir = GetInputDirection();

        // Modify max and min velocity if we're attacking.
        float maxVel = (activeAttack == null
            ? maxVelocity
            : activeAttack.ModifyMaxVelocity(maxVelocity));

        float minVel = (activeAttack == null ? 0 : activeAttack.ModifyMinVelocity(0));

        Vector3 maxVelDir = forceDir * maxVel;

        // If we don't have any input, maintain speed
        // in the direction we're facing.
        if (minVel > 0 && maxVelDir == Vector3.zero) {
            // An attack with a minimum speed keeps carrying the player forward without input;
            // otherwise weak input is scaled up to that minimum.
            maxVelDir = transform.forward * minVel;
        }
        // If we're below the minimum velocity, raise speed to it.
        else if (maxVelDir.magnitude < minVel) {
            maxVelDir = maxVelDir.normalized * minVel;
        }

        Vector3 horizontalVelocity = MathHelper.SetY(rigidbody.velocity, 0);

        // Force grows with the gap: target speed 5 forward against current 3 gives a delta of 2,
        // so grounded with movementForce 10 the push is 20.
        Vector3 desiredVelocityDelta = maxVelDir - horizontalVelocity;

        bool isGrounded = this.isGrounded;

        float adjMoveForce = isGrounded ? movementForce : midairForce;

        // Steering is scaled by knockback recovery, and the timer counts down only here, once per
        // frame.
        if (knockbackTimer > 0) {
            adjMoveForce *= KnockbackPercentage();
            knockbackTimer -= Time.deltaTime;
        }

        rigidbody.AddForce(desiredVelocityDelta * adjMoveForce);
            
        // Then we do jump force.        
        float jumpAxis = GetInputAxis("Jump");

        // The axis must rise above zero this frame, so holding the button does not repeat jumps on
        // landing.
        if (jumpAxis > 0 && prevJumpAxis <= 0 && isGrounded) {
            if (activeAttack == null || !activeAttack.disableJump) {
                AudioSource.PlayClipAtPoint(jumpSound, transform.position);
                rigidbody.velocity = MathHelper.SetY(rigidbody.velocity, jumpPower);
            }
        }

        // On release, upward speed is clamped to jumpReleaseMax, so short presses give lower
        // jumps.
        if (jumpAxis <= 0 && prevJumpAxis > 0) {
            if (rigidbody.velocity.y > jumpReleaseMax) {
                rigidbody.velocity = MathHelper.SetY(rigidbody.velocity, jumpReleaseMax);
            }
        }

        // Now rotate towards forceDir

        if (forceDir.magnitude > minTurnForce) {
            // Rotation eases toward the input direction; input at or below minTurnForce keeps the
            // current facing.
            transform.rotation = Quaternion.Lerp(
                transform.rotation,
                Quaternion.LookRotation(forceDir),
                turnSpeed * Time.deltaTime
            );
        }
            
        animator.SetFloat("WalkForce", GetInputDirection().magnitude);
        animator.SetBool("Grounded", isGrounded);
        animator.SetBool("Dashing", activeAttack is Dash);

        if (transform.position.y < -20)
            GetComponent<Damageable>().Die();

        // Landing is a frame where the ray hits after one where it did not.
        if (!wasGrounded && isGrounded) {
            if (activeAttack != null)
                activeAttack.OnGrounded();
            AudioSource.PlayClipAtPoint(landSound, transform.position);
        }

        // Saved after every use this frame so the next frame compares against them.
        prevJumpAxis = GetInputAxis("Jump");
        wasGrounded = isGrounded;
    }

    void OnCollisionEnter(Collision other) {
        float speed = other.relativeVelocity.magnitude;

        // Hard impacts with non-Player objects hurt, except while dashing or ground pounding.
        if (speed > propDamageSpeedThreshold
                && !(activeAttack is Dash)
                && !(activeAttack is GroundPound)
                && other.gameObject.GetComponent<Player>() == null) {

            // Damage rounds up: speed 12.3 at 1 per unit gives 13.
            GetComponent<Damageable>().Damage(
                (int)Mathf.Ceil(speed * propDamagePerUnitVelocity));

        }
    }

    public float KnockbackPercentage() {
        // With knockbackTime 2 and 1.5 s left this gives 1 - 1.5/2 = 0.25; with no timer running
        // it is 1.
        return knockbackTimer > 0f ? 1f - (knockbackTimer / knockbackTimerMax) : 1f;
    }

    private void OnDeath() {
        // Lives drop before the check, so starting at 3 the third death eliminates.
        if (--lives == 0) {
            BrawlController.instance.PlayerEliminated(this);
        }
        else  {
            // Move in the air
            transform.position = 10 * Vector3.up;
            // Clearing velocity makes the respawned player drop from 10 units up without its old
            // fall speed.
            rigidbody.velocity = Vector3.zero;
            AudioSource.PlayClipAtPoint(respawnSound, transform.position);
        }
    }

    private void OnStep() {
        AudioSource.PlayClipAtPoint(stepSounds[Random.Range(0, stepSounds.Count)], transform.position);
    }
}
