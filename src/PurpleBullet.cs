/*
 * Flies a bullet along its facing after spawning a muzzle flash, and turns it to follow its
 * velocity each frame. On touching a collider it either damages a PlayerCombat or simply vanishes
 * with an impact effect.
 */
using System;
using UnityEngine;

public class PurpleBullet : MonoBehaviour
{
    public Rigidbody2D rb2D;
    float rotationZ;
    public GameObject DestroyEffect;
    public GameObject BulletFlash;
    public GameObject player;

    public float speed = 20f;
    public float bulletDamage = 50f;
    public float bulletKnockBack = 1f;
    public float damageLevel = 1f;

    // Start is called before the first frame update
    void Start() {

        player = GameObject.Find("Player");

        Instantiate(BulletFlash, transform.position, transform.rotation);

        // A higher damageLevel gives a slower, heavier shot: for damageLevel 3, speed 20 becomes
        // about 6.7, mass doubles and scale grows 1.5 times.
        rb2D.velocity = transform.right * speed / damageLevel;

        if (damageLevel > 1f)
        {
            rb2D.gravityScale = 1f;
            rb2D.mass *= damageLevel / 1.5f;
            transform.localScale *= damageLevel / 2f;
        }
    }




    // Update is called once per frame
    void Update()
    {
        // Pointing the sprite along its velocity makes shots under gravity tilt downward as they
        // fall.
        Vector3 direction = rb2D.velocity;
        direction.Normalize();
        rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(0, 0, rotationZ);
    }

    void OnTriggerEnter2D(Collider2D hitInfo) {

        PlayerCombat player = hitInfo.GetComponent<PlayerCombat>();
        // Bullets pass through any collider that has BrinolorHealth, so they do not hit the sniper
        // that fired them.
        bool notSniper = hitInfo.GetComponent<BrinolorHealth>() == null;

        // Colliders that belong to neither a sniper nor the player still stop the bullet.
        if (notSniper && player == null) {
            Instantiate(DestroyEffect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        if (player != null)
        {
            player.lives += bulletDamage;
            player.lifeCheck("hit");
            Instantiate(DestroyEffect, transform.position, transform.rotation);
            Destroy(gameObject);

        }
        
    }

}
