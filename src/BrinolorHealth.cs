/*
 * Tracks the sniper's health and pushes it sideways on each hit. At zero or below it plays the
 * death animation and lowers the gun pivot. With no vertical speed it then freezes the body and
 * disables the collider, the gun and this script.
 */
using UnityEngine;

public class BrinolorHealth : MonoBehaviour
{

    public float maxHealth = 500;
    public Animator animator;
    public float currentHealth;
    public Rigidbody2D Rb2D;
    public Collider2D Bc2D;
    public SniperPivotShoot SniperShoot;


    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(float damage, float knockback, float bulletDir)
    {
        currentHealth -= damage;
        // bulletDir gives the push its sign, so knockback 1 with bulletDir -1 sets velocity (-1,
        // 0).
        Rb2D.velocity = new Vector2(knockback * bulletDir, 0f);

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        animator.SetBool("IsDead", true);
        this.SniperShoot.die();

        if (Rb2D.velocity.y == 0f) {
            Bc2D.enabled = false;
            this.SniperShoot.enabled =false;
            Rb2D.gravityScale = 0f;
            Rb2D.velocity = new Vector2(0f,0f);
            this.enabled = false;
        }
    }
}
