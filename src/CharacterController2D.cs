using UnityEngine;

/// <summary>
/// Moves the player's body as PlayerMovement asks: walking at move times walkspeed, slower while
/// crouching, jumping from the ground and pushing up in the air, dashing along the facing. The body
/// turns 180 degrees about Y to face the way it walks.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
	//set each frame by PlayerMovement for the armour set in use
	public float walkspeed = 10;
	public float dashtimer = 0.7f;
	public float dashingLength = 0.25f;
	public float m_DashForce = 800;
	public float m_JumpForce = 700;
	public float m_flyingForce = 400;
	public bool Dashing;

	//share of the walking speed kept while crouching
	public float crouchSpeed = 0.5f;

	//ground check under the feet
	public Transform m_GroundCheck;
	public float groundedRadius = 0.2f;
	public LayerMask m_WhatIsGround;
	public bool m_Grounded;

	public bool m_FacingRight = true;
	public float direction = 1;

	Rigidbody2D m_Rigidbody2D;
	Animator animator;
	PlayerMovement movement;
	float nextDashTime;
	float dashEndTime;

	void Start()
	{
		m_Rigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		movement = GetComponent<PlayerMovement>();
	}

	void FixedUpdate()
	{
		m_Grounded = false;
		foreach (Collider2D ground in Physics2D.OverlapCircleAll(m_GroundCheck.position, groundedRadius, m_WhatIsGround))
		{
			if (ground.gameObject != gameObject)
			{
				m_Grounded = true;
			}
		}
	}

	public void Move(float move, bool crouch, bool jump, bool dash)
	{
		if (crouch && m_Grounded)
		{
			move *= crouchSpeed;
		}
		// A dash keeps its own speed until it ends.
		if (!Dashing)
		{
			m_Rigidbody2D.velocity = new Vector2(move * walkspeed, m_Rigidbody2D.velocity.y);
		}
		if ((move > 0 && !m_FacingRight) || (move < 0 && m_FacingRight))
		{
			Flip();
		}
		// A jump from the ground, or the jet boots' push in the air; forces act for one physics step.
		if (jump)
		{
			float force = m_Grounded ? m_JumpForce : m_flyingForce;
			m_Rigidbody2D.velocity += new Vector2(0, force * Time.fixedDeltaTime / m_Rigidbody2D.mass);
		}
		if (dash && !Dashing && Time.time >= nextDashTime)
		{
			Dashing = true;
			animator.SetBool("Dashing", true);
			m_Rigidbody2D.gravityScale = 0;
			m_Rigidbody2D.velocity = new Vector2(direction * m_DashForce * Time.fixedDeltaTime / m_Rigidbody2D.mass, 0);
			nextDashTime = Time.time + dashtimer;
			dashEndTime = Time.time + dashingLength;
		}
		else if (Dashing && Time.time >= dashEndTime)
		{
			movement.dashCancel();
		}
	}

	void Flip()
	{
		m_FacingRight = !m_FacingRight;
		direction = -direction;
		transform.rotation = Quaternion.Euler(0f, m_FacingRight ? 0f : 180f, 0f);
	}
}
