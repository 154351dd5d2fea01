using UnityEngine;

/// <summary>
/// The player's shot: flies along the gun, passes through the player and breaks on the first other
/// thing it meets, damaging it when it is an enemy.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Rigidbody2D rb2D;
    public GameObject DestroyEffect;

    public float speed = 20f;
    public float bulletDamage = 50f;
    public float bulletKnockBack = 1f;
    public float damageLevel = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // Heavier bullets are slower, as with PurpleBullet.
        rb2D.velocity = transform.right * speed / damageLevel;
    }

    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if (hitInfo.GetComponent<PlayerCombat>() != null)
        {
            return;
        }
        // The knockback pushes along the shot's direction.
        float bulletDir = Mathf.Sign(rb2D.velocity.x);

        BrinolorHealth brinolor = hitInfo.GetComponent<BrinolorHealth>();
        if (brinolor != null)
        {
            brinolor.TakeDamage(bulletDamage, bulletKnockBack, bulletDir);
        }
        GarnonoHealth garnono = hitInfo.GetComponent<GarnonoHealth>();
        if (garnono != null)
        {
            garnono.TakeDamage(bulletDamage, bulletKnockBack, bulletDir);
        }
        EnemyHealth enemy = hitInfo.GetComponent<EnemyHealth>();
        if (enemy != null)
        {
            enemy.TakeDamage(bulletDamage, bulletKnockBack * bulletDir);
        }
        Instantiate(DestroyEffect, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
