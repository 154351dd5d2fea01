/*
 * Turns input into movement for CharacterController2D. Update reads input into horizontalMove and
 * the jump, crouch and dash flags. FixedUpdate passes them to controller.Move and clears the
 * one-shot jump and dash. Each frame speedChanger applies a tuning profile chosen by armourSet,
 * which PlayerCombat sets. wireAttack overrides that profile with slow values.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController2D controller;
    public Animator animator;
    public float runSpeed;
    public GameObject GunPivot;
    

    float horizontalMove = 0;

    bool jump = false;
    bool crouch = false;
    bool dash = false;

    public int armourSet = 0;

    [HideInInspector]
    public Rigidbody2D rb2D;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        // This overwrites the inspector's runSpeed, and speedChanger sets it again every frame
        // anyway.
        runSpeed = 40;
    }

    // Update is called once per frame
    void Update()
    {
        speedChanger();

        // GetAxisRaw gives -1, 0 or 1, so at 40 a right press gives 40, which is 0.8 per step with
        // a 0.02 s fixed step.
        horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;

        animator.SetFloat("VSpeed", rb2D.velocity.y);
        animator.SetFloat("Speed", Mathf.Abs(horizontalMove));

        
        animator.SetFloat("VERTSpeed", rb2D.velocity.y);
        
     
        if (Input.GetButtonDown("dash")&& !(PauseMenu.Paused))
        {
            // Pressing dash during a dash cancels it instead of starting another.
            if (controller.Dashing)
            {
                dash = false;
                dashCancel();
            }
            else
            {
                dash = true;
            }
        }
        // Unarmoured, jumping needs a fresh press.
        if (Input.GetButtonDown("Jump") && (armourSet == 0) && !(PauseMenu.Paused))
        {
            jump = true;
            dashCancel();
        }
        // Armoured, holding Jump sets jump on every frame and keeps the JetBoots animation on.
        if (Input.GetButton("Jump") && (armourSet == 1) && !(PauseMenu.Paused))
        {
            jump = true;
            animator.SetBool("JetBoots", true);
            dashCancel();
        }
        if (Input.GetButtonUp("Jump") && (animator.GetBool("JetBoots")) && !(PauseMenu.Paused))
        {

            animator.SetBool("JetBoots", false);

        }
        if (Input.GetButtonDown("Crouch"))
        {
            crouch = true;
        }else if (Input.GetButtonUp("Crouch"))
        {
            crouch = false;
        }

    }


    private void FixedUpdate()
    {

        //move player

        controller.Move(horizontalMove * Time.fixedDeltaTime,crouch,jump, dash);
        // Clearing after Move means a press is used for one physics step, and it stays set until a
        // FixedUpdate consumes it.
        jump = false;
        dash = false;

    }
    public void dashCancel()
    {
        controller.Dashing = false;
        animator.SetBool("Dashing", false);
        // Cancelling a dash restores gravityScale 3.
        rb2D.gravityScale = 3;
    }
    /// <summary>
    /// This runs every Update, so values set by wireAttack are overwritten unless wireAttack is
    /// called again. An armourSet other than 0 or 1 leaves the previous values in place.
    /// </summary>
    void speedChanger()
    {
        switch (armourSet)
        {
            case 0:
                //armour set
                runSpeed = 40;

                controller.walkspeed = 10;

                controller.dashtimer = 0.7f; //time between dashes
                controller.dashingLength = 0.25f; //time player can stay in "dashing" mode
                controller.m_DashForce = 800;
                controller.m_JumpForce = 700;
                controller.m_flyingForce = 400;
                // The gun pivot is hidden in the unarmoured profile and shown in the armoured one.
                GunPivot.gameObject.SetActive(false);
                break;
            case 1:
                //gun set
                runSpeed = 30;
                controller.walkspeed = 10;
                controller.dashtimer = 1;
                controller.dashingLength = 30;
                controller.m_DashForce = 800;
                controller.m_JumpForce = 700;
                controller.m_flyingForce = 400;
                GunPivot.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// A runSpeed of 0.01 turns full input into 0.01 per frame, almost no horizontal movement, and
    /// the jump, dash and flying forces are also cut.
    /// </summary>
    public void wireAttack()
    {
        runSpeed = 0.01f;
        controller.walkspeed = 1;
        controller.dashtimer = 30;
        controller.dashingLength = 0.2f;
        controller.m_DashForce = 100;
        controller.m_JumpForce = 100;
        controller.m_flyingForce = 50;
    }
}
