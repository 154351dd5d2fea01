/*
 * Starts the enemy's health at maxHealth and subtracts each hit while pushing the body sideways.
 * At zero or below it marks the animator dead, ends any wire attack, and, if the body isn't moving
 * vertically, turns off its collider, gravity and this component.
 */
using UnityEngine;

public class GarnonoHealth : MonoBehaviour
{
    public Animator animator;

    public float maxHealth = 1000f;
    public float currentHealth;

    public Rigidbody2D Rb2D;
    public Collider2D Bc2D;

    public WireAttackSD wiresScript;

    public GarnonoAttack garnonoAttackingScript;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(float damage, float knockback, float bulletDir)
    {
        currentHealth -= damage;
        // Vertical speed is zeroed, so knockback 5 with bulletDir -1 sets the velocity to (-5, 0).
        Rb2D.velocity = new Vector2(knockback * bulletDir, 0);

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        animator.SetBool("IsDead", true);
        garnonoAttackingScript.deactivate();
        // If the body is still moving vertically, the collider and this component stay enabled,
        // and a later TakeDamage calls Die again.
        if (Rb2D.velocity.y == 0)
        {
            Bc2D.enabled = false;
            Rb2D.gravityScale = 0;
            Rb2D.velocity = new Vector2(0, 0);
            this.enabled = false;
        }

    }
}
