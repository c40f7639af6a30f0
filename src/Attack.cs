using UnityEngine;

/// <summary>A move that Action1 starts; while it is active, Player asks it how to move and jump.</summary>
public abstract class Attack : MonoBehaviour {
    protected Player player;
    private float prevActionAxis;

    protected virtual void Start () {
        player = GetComponent<Player>();
    }

    protected virtual void Update () {
        float actionAxis = player.GetInputAxis("Action1");
        // On the rising edge only, and one attack at a time.
        if (actionAxis > 0 && prevActionAxis <= 0 && player.activeAttack == null && CanBegin())
            Begin();
        prevActionAxis = actionAxis;
    }

    protected abstract bool CanBegin();

    protected virtual void Begin() {
        player.activeAttack = this;
    }

    protected void End() {
        player.activeAttack = null;
    }

    public virtual bool disableJump { get { return false; } }
    public virtual float ModifyMaxVelocity(float maxVelocity) { return maxVelocity; }
    public virtual float ModifyMinVelocity(float minVelocity) { return minVelocity; }
    public virtual void OnGrounded() {}
}
