/*
 * Keeps the player's single lives meter, which drives armour, weapons and death. Melee attacks and
 * shots lower it, while enemy contact and Garnono wire ticks raise it. lifeCheck compares lives
 * against oldLives to catch a crossing of transitionLives and play the armour-change animation.
 * armourChecking then sets armourSet, 1 above the threshold and 0 at or below it, and ends the
 * player above maxHealth or at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
	/// <summary>
	/// Lives strictly above this value mean armoured, and at or below it unarmoured.
	/// </summary>
	public float transitionLives = 5000f;
	//How long between switching into armour
	private float armourChangeTime = 0.5f;
	//current player lives
	public float lives = 5000f;

	//old player lives so compare to change in any given frame
	private float oldLives;

	//player max health
	public float maxHealth = 8000;

	//reference to player animator
	public Animator slasher;
	public Animator gun;

	//player attack stuff
	public Transform AttackPoint;
	public float attackRange = 0.5f;
	public int attackDamage = 5000;
	public float attackRate = 3;
	public float gunAttackRate = 10;
	public float chargeAttackRate = 1;
	public float autoBulletPowerUse = 10;
	/// <summary>
	/// A shared cooldown for melee, auto fire and starting a charge: attackRate 3 allows a slash
	/// every 0.333 s.
	/// </summary>
	float nextAttackTime = 0;
	public float knockback = 5;
	public float gunMode = 0;
	bool loadingShot = false;

	//gun bullet prefab
	public Transform firePoint;
	public GameObject bulletPrefab;
	public Bullet bulletSpt;

	//power to player movement debuff from garnono
	public PlayerMovement movement;
	public SuperBarScript super;

	public GarnonoAttack garnonoAttack;

	public PauseMenu pauseMenu;

	public CharacterController2D controller;
	public Pivot gunPivot;

	//player armour specific 
	public ArmourBarScript ArmourBar;

	public static bool dead;
	public Collider2D capCollider;
	public Rigidbody2D rb2D;
	public LayerMask enemyLayers;

	void Start()
	{
		dead = false;
	}
	// Update is called once per frame
	void Update()
	{
		//checks for attacks
		if (Input.GetKeyDown(KeyCode.Mouse0) && Time.time >= nextAttackTime && !(PauseMenu.Paused))
		{
			// Melee is only available while unarmoured (armourSet 0).
			if (movement.armourSet == 0)
			{
				Attack();

				nextAttackTime = Time.time + 1f / attackRate;
			}
		}
		// GetKey fires on every frame the button is held once the cooldown passes, so
		// gunAttackRate 10 gives a shot every 0.1 s.
		if (Input.GetKey(KeyCode.Mouse0) && (Time.time >= nextAttackTime) && !(PauseMenu.Paused))
		{
			if (gunMode == 0 && (movement.armourSet == 1))
			{
				Shoot();
				nextAttackTime = Time.time + 1f / gunAttackRate;
				bulletSpt.damageLevel = 1;
				gun.SetBool("AutoFire", true);
			}
		}

		if (Input.GetKeyUp(KeyCode.Mouse0) && gun.GetBool("AutoFire") && !(PauseMenu.Paused))
		{
			gun.SetBool("AutoFire", false);
		}
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			// A charge only starts if the gun is not already FullyCharged, and with
			// chargeAttackRate 1 the next press is blocked for 1 s.
			if (gunMode == 1 && (movement.armourSet == 1) && !(gun.GetBool("FullyCharged")) && Time.time >= nextAttackTime && !(PauseMenu.Paused))
			{
				gun.SetBool("loadingShot", true);
				gun.SetFloat("ChargeLevel", 1);
				nextAttackTime = Time.time + 1f / chargeAttackRate;
				loadingShot = true;
			}
		}
		// Releasing fires the charged shot, and this path has no cooldown check.
		if (Input.GetKeyUp(KeyCode.Mouse0) && loadingShot && !(PauseMenu.Paused))
		{
			loadingShot = false;
			gun.SetBool("loadingShot", false);
			gun.SetFloat("ChargeLevel", 0);

			Shoot();
		}

		if (lives <= 5000)
		{
			slasher.SetBool("Armoured", false);
		}

		// armourChecking runs every frame as well as after each lifeCheck, so armourSet follows
		// lives even when it changed elsewhere.
		armourChecking();

		//checks for gunmode change
		if (Input.GetKeyDown(KeyCode.V) && !(PauseMenu.Paused))
		{
			// V toggles between 0 and 1, and any other gunMode value is left unchanged.
			if (gunMode == 0)
			{
				gunMode = 1;
			}
			else if (gunMode == 1)
			{
				gunMode = 0;
			}
		}
	}
	void Shoot()
	{
		if (gunMode == 0)
		{
			Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
			// Each auto shot costs autoBulletPowerUse, 10 lives by default.
			lives -= autoBulletPowerUse;
		}
		if (gunMode == 1)
		{
			Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
			// A charged shot costs the same amount scaled by bulletSpt.damageLevel, so level 3
			// costs 30.
			lives -= (autoBulletPowerUse * bulletSpt.damageLevel);
		}
		lifeCheck("powers");
	}
	void Attack()
	{
		// The overlap is gathered before the cost is paid. super.Attack runs once for every
		// collider hit, even one with neither health component.
		Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(AttackPoint.position, attackRange, enemyLayers);
		if (movement.armourSet == 0)
		{
			//slasher animation
			slasher.SetTrigger("Slashing");
			// oldLives is saved before the 1000 cost so lifeCheck can compare the values before
			// and after it.
			oldLives = lives;
			lives -= 1000;
		}
		else
		{
			ArmourBar.Attack();
		}
		lifeCheck("attack");
		foreach (Collider2D enemy in hitEnemies)
		{
			if ((null != enemy.GetComponent<EnemyHealth>()))
			{
				enemy.GetComponent<EnemyHealth>().TakeDamage(attackDamage, knockback * controller.direction);
			}
			if ((null != enemy.GetComponent<BrinolorHealth>()))
			{
				enemy.GetComponent<BrinolorHealth>().TakeDamage(attackDamage, knockback, controller.direction);
			}
			super.Attack();
		}

	}
	void OnDrawGizmosSelected()
	{
		if (AttackPoint == null)
			return;

		Gizmos.DrawWireSphere(AttackPoint.position, attackRange);
	}
	void OnCollisionEnter2D(Collision2D col)
	{
		//improved player collision detection
		if (col.gameObject.tag.Equals("Enemy"))
		{
			if (movement.armourSet == 0)
			{
				// Enemy contact while unarmoured adds 1000, so 4500 becomes 5500, crosses the
				// threshold and starts the armour animation.
				lives += 1000;
			}
			else
			{
				ArmourBar.Hit();
			}
			lifeCheck("hit");
			super.Hit();
		}
	}

	/// <summary>
	/// The mode chooses which crossing to test against oldLives: a drop through the threshold for
	/// "powers" and "attack", a rise above it for "hit". Unknown modes skip the test but still
	/// update oldLives and run armourChecking.
	/// </summary>
	public void lifeCheck(string mode)
	{
		switch (mode)
		{
			case "powers":
				if ((oldLives > transitionLives) && (lives <= transitionLives))
				{
					StartCoroutine(ArmourChanging());
					// A drop through the threshold empties the armour slider and pins lives at
					// exactly 5000.
					ArmourBar.slider.value = 0;
					lives = 5000;
				}
				break;
			case "attack":
				if ((oldLives > transitionLives) && (lives <= transitionLives))
				{
					StartCoroutine(ArmourChanging());
					ArmourBar.slider.value = 0;
					lives = 5000;
				}
				break;
			case "hit":
				if ((oldLives <= transitionLives) && (lives > transitionLives))
				{
					StartCoroutine(ArmourChanging());
				}
				break;
		}
		// Storing the new value makes the next call compare against it, which is how
		// GarnonoAttack's wire ticks can trigger the armour change.
		if (oldLives != lives)
		{
			oldLives = lives;
		}
		armourChecking();
	}

	void armourChecking()
	{
		if (lives > transitionLives)
		{
			slasher.SetBool("Armoured", true);
			movement.armourSet = 1;
		}
		else
		{
			slasher.SetBool("Armoured", false);
			movement.armourSet = 0;
		}
		// While the wire attack runs, the slow movement profile is reapplied on every call.
		if (garnonoAttack.attacking)
		{
			movement.wireAttack();
		}
		// Going above maxHealth (8000) ends the player without the death screen, while reaching
		// zero also shows it.
		if (lives > maxHealth)
		{
			Die();
		}
		if (lives <= 0)
		{
			slasher.SetBool("Armoured", false);
			slasher.SetBool("IsDead", true);
			Die();
			dieScreen();
		}
	}
	void Die()
	{
		// The static dead flag makes repeated calls do nothing, and disabling this component stops
		// Update.
		if (!dead)
		{
			slasher.SetBool("IsDead", true);
			controller.enabled = false;
			movement.enabled = false;
			gunPivot.die();
			gunPivot.enabled = false;
			dead = true;
			// Gravity and the collider are removed only when the player is grounded.
			if (controller.m_Grounded)
			{
				rb2D.gravityScale = 0;
				capCollider.enabled = false;
			}
			this.enabled = false;
		}
	}
	void dieScreen()
	{
		pauseMenu.DeathScreen();
	}

	/// <summary>
	/// Holds the animator's ArmourChanging flag on for armourChangeTime, 0.5 s.
	/// </summary>
	IEnumerator ArmourChanging()
	{
		slasher.SetBool("ArmourChanging", true);
		yield return new WaitForSeconds(armourChangeTime);
		slasher.SetBool("ArmourChanging", false);
	}
}
