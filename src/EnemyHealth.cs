using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public Animator animator;

    public float maxHealth = 1000f;
    public float currentHealth;

    public Rigidbody2D Rb2D;
    public Collider2D Bc2D;

    void Start()
    {
        currentHealth = maxHealth;
    }

    /// <summary>
    /// knockback carries its sign, so it becomes the whole velocity; vertical speed is zeroed.
    /// </summary>
    public void TakeDamage(float damage, float knockback)
    {
        currentHealth -= damage;
        Rb2D.velocity = new Vector2(knockback, 0);

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        animator.SetBool("IsDead", true);
        Bc2D.enabled = false;
        Rb2D.gravityScale = 0;
        Rb2D.velocity = new Vector2(0, 0);
        this.enabled = false;
    }
}
