/*
 * Damage lowers health, and at zero or below Die sets full health back and raises OnDeath, so
 * listeners can charge the lost life.
 */
using UnityEngine;

public class Damageable : MonoBehaviour {
    public int maxHealth = 100;
    public int health = 100;
    public event System.Action OnDeath;

    public void Damage(int amount) {
        health -= amount;
        if (health <= 0)
            Die();
    }

    // Health is restored for the next life.
    public void Die() {
        health = maxHealth;
        if (OnDeath != null)
            OnDeath();
    }
}
