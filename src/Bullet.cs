/*
 * Moves a projectile forward each frame, turning it toward a nearby non-owner player. It destroys
 * itself when its life runs out or when it touches anything other than its owner.
 */
using System.Linq;
using UnityEngine;

public class Bullet : MonoBehaviour {
  public float speed = 1;
  public float life = 3;
  public int damage = 1;
  public float knockbackForce = 100f, knockOutTime = 0.5f,
               homingRadius = 5, homingTurnLerpSpeed = 0.2f,
               forwardSearchDistance = 4; // How far in front of the bullet should homingRadius spawn from?
  public GameObject owner { get; set; }

  void Update() {
    // search for target and begin homing
    if(BrawlController.instance.players.Any(p => p.gameObject != owner)) {
      var searchPos = transform.position + transform.forward * forwardSearchDistance;
      var closestPlayer = BrawlController.instance.players.Where(p => p.gameObject != owner).MinValue(
          (p) => (searchPos - p.transform.position).sqrMagnitude);
      var deltaPos = closestPlayer.transform.position - transform.position;
      // Squared lengths avoid a square root: with homingRadius 5, a player 4 units away (16 < 25)
      // turns the bullet.
      if(deltaPos.sqrMagnitude < homingRadius * homingRadius)
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(deltaPos.normalized),
                                             homingTurnLerpSpeed);
    }

    transform.position += transform.forward * speed * Time.deltaTime;
    life -= Time.deltaTime;
    if(life <= 0)
      Die();
  }

  void Die() {
    Destroy(gameObject);
  }

  void OnTriggerEnter(Collider other) {
    if(other.gameObject == owner)
      return;
    var d = other.gameObject.GetComponent<Damageable>();
    if(d != null)
      d.Damage(damage);
    // Knockback requires a rigidbody. An IKnockbackable also receives knockOutTime; any other body
    // gets the raw force.
    if(other.gameObject.rigidbody != null) {
      var force = transform.forward * knockbackForce;
      var iKnockbackable = other.gameObject.GetInterface<IKnockbackable>();
      if(iKnockbackable != null)
        iKnockbackable.ApplyKnockback(force, knockOutTime);
      else
        other.rigidbody.AddForce(force);
    }
    // Any non-owner trigger consumes the bullet, even one without Damageable.
    Die();
  }
}
