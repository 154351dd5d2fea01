/*
 * Runs an enemy's wire attack on the player and feeds its damage into PlayerCombat. Each frame it
 * measures the player's distance. When the player is in range and detected, no attack is running
 * and the pause has passed, it spawns the wire prefab on the player and starts attacking. While
 * attacking, it adds wireDamagePerSec to PlayerCombat.lives every 1/wireDamageRate seconds.
 * deactivate ends the attack when the wire time runs out or health reaches zero, then starts the
 * pause.
 */
using UnityEngine;

public class GarnonoAttack : MonoBehaviour
{
    public GameObject player;
    public GameObject garnono;
    public GameObject wires;
    public static bool destroyWire;
    public GameObject newInstance;
    public Animator wireAnimator;
    public Animator garnonoAnimator;
    public float wireLength = 5f;
    public float wireDamagePerSec = 1000f;
    public float wireDamageRate = 1f;

    public float attackPauseLength = 1f;

    public GarnonoHealth health;
    public PlayerCombat playerCombat;

    public bool detected;
    float distance;

    public float attackRange;

    public bool attacking;
    float wireDestroyTime;
    float wireDamageTimer;

    float attackPause;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector2.Distance(player.transform.position, garnono.transform.position);

        // attackPause starts at 0, so the first attack needs only range and detection; later ones
        // wait until deactivate's pause has passed.
        if (distance <= attackRange && detected && !attacking && Time.time > attackPause)
        {
            WireAttack();
            attacking = true;
            destroyWire = false;
            garnonoAnimator.SetBool("Attack", true);
            playerCombat.lifeCheck("hit");
        }
        else if (distance > attackRange && attacking && !detected)
        {
            // An attack ends here only when the player is out of range and no longer detected;
            // otherwise it runs until the wire expires.
            attacking = false;
            garnonoAnimator.SetBool("Attack", false);
        }
        if (attacking && Time.time > wireDamageTimer)
        {
            // wireDamageRate is a float, so with a rate of 1 the next tick comes 1 s later and
            // with a rate of 2 it comes 0.5 s later.
            wireDamageTimer = Time.time + 1 / wireDamageRate;
            playerCombat.lives += wireDamagePerSec;
            playerCombat.lifeCheck("hit");
        }

        // This runs every frame while health is at or below zero, so attackPause keeps moving
        // forward and no new attack can start.
        if (health.currentHealth <= 0)
        {
            deactivate();
        }

        // With wireLength 5 the wire is removed 5 s after WireAttack, followed by
        // attackPauseLength seconds of pause.
        if (Time.time > wireDestroyTime && attacking)
        {
            deactivate();
        }
    }

    void WireAttack()
    {
        newInstance = Instantiate(wires, player.transform.position, player.transform.rotation);
        wireDestroyTime = Time.time + wireLength;
        attacking = true;
    }

    public void deactivate()
    {
        attacking = false;
        Destroy(newInstance);
        destroyWire = true;
        attackPause = Time.time + attackPauseLength;
    }
}
