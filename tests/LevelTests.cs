/*
 * Drives the game's scripts through a Level and checks what they leave behind: positions,
 * velocities, energy, bars, animator flags and spawned objects. Each test feeds lines to Run, and
 * each line begins with a count followed by the inputs held for it. FramesUntil steps with "1"
 * lines and counts each as one frame. xUnit builds a new LevelTests for each Fact, so the level
 * field gives each test its own scene. Tests that need a second setup assign a new Level partway
 * through.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (PauseMenu.Paused, PlayerCombat.dead, the scene itself).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    Level level = new Level();

    /// <summary>
    /// A line for which level.Run gives null fails the test at once instead of being skipped.
    /// </summary>
    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.NotNull(level.Run(line));
        }
    }

    /// <summary>
    /// Only x varies between placements; y stays 1 and z stays 0, so each test moves the player
    /// sideways into or out of reach.
    /// </summary>
    void Place(float x)
    {
        level.player.transform.position = new Vector3(x, 1, 0);
    }

    /// <summary>
    /// Checks done after each single-frame line and returns how many lines it took, so a condition
    /// first true after the second line gives 2. It gives up with an exception after 499 lines.
    /// </summary>
    int FramesUntil(Func<bool> done)
    {
        for (int frames = 1; frames < 500; frames++)
        {
            Run("1");
            if (done())
            {
                return frames;
            }
        }
        throw new Exception("never happened");
    }

    /// <summary>
    /// The energy the tests compare is combat.lives read as a float.
    /// </summary>
    float Energy
    {
        get { return level.combat.lives; }
    }

    [Fact]
    public void RunsAndTurns()
    {
        Run("1", "5 Horizontal=1");
        Assert.True(level.player.transform.position.x > 0.5f);
        Assert.Equal(8, level.body.velocity.x, 3);
        Assert.True(level.controller.m_Grounded);
        // Facing left is checked as a rotation of 180 about y, not as a negative scale.
        Run("2 Horizontal=-1");
        Assert.Equal(-8, level.body.velocity.x, 3);
        Assert.Equal(-1, level.controller.direction);
        Assert.Equal(180, level.player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void JumpsOnceUnarmouredAndKeepsRisingOnJetBoots()
    {
        Run("1", "2 Jump");
        float rising = level.body.velocity.y;
        // An unarmoured jump starts above 10 upward; holding Jump for 5 more frames lets it fall
        // below that.
        Assert.True(rising > 10);
        Run("5 Jump");
        Assert.True(level.body.velocity.y < rising);

        level = new Level();
        // With 6000 energy, the same held Jump raises the upward speed by more than 20 instead of
        // letting it fall.
        level.combat.lives = 6000;
        Run("2", "2 Jump");
        rising = level.body.velocity.y;
        Run("5 Jump");
        Assert.True(level.body.velocity.y > rising + 20);
        Assert.True(level.slasher.GetBool("JetBoots"));
    }

    [Fact]
    public void CrouchSlowsTheWalk()
    {
        Run("1", "5 Horizontal=1 Crouch");
        // Crouching halves the walk: 4 against the 8 seen in RunsAndTurns.
        Assert.Equal(4, level.body.velocity.x, 3);
    }

    [Fact]
    public void DashesOncePerDashtimerAndCancels()
    {
        // The middle "1 dash" starts the dash, and the frame after it shows speed 16 with gravity
        // off; 15 frames later gravity is back at 3.
        Run("1", "1 dash", "1");
        Assert.True(level.controller.Dashing);
        Assert.Equal(16, level.body.velocity.x, 3);
        Assert.Equal(0, level.body.gravityScale);
        Run("15");
        Assert.False(level.controller.Dashing);
        Assert.Equal(3, level.body.gravityScale);
        // A dash right after the first is refused, while one 40 frames later is granted, so a wait
        // runs between dashes.
        Run("1 dash", "1");
        Assert.False(level.controller.Dashing);
        Run("40", "1 dash", "1");
        Assert.True(level.controller.Dashing);
        // Pressing dash during a dash ends it, and so does a Jump.
        Run("1 dash");
        Assert.False(level.controller.Dashing);
        Run("40", "1 dash", "1");
        Assert.True(level.controller.Dashing);
        Run("1 Jump");
        Assert.False(level.controller.Dashing);
    }

    [Fact]
    public void SlashHurtsEnemiesInReachAndFillsTheSuperBar()
    {
        Run("1");
        Place(4.5f);
        Run("1 Mouse0", "1");
        // One slash leaves 4000 energy and four icons lit, one per 1000; DiesAtNoEnergy reaches 0
        // after five slashes.
        Assert.Equal(15000, level.enemyHealth.currentHealth);
        Assert.Equal(5, level.enemyHealth.Rb2D.velocity.x, 3);
        Assert.Equal(4000, Energy);
        Assert.Equal(4, level.icons.Count(i => i.enabled));
        Assert.Equal(1, level.superBar.slider.value);

        Place(18.5f);
        Run("20", "1 Mouse0", "1");
        // From 18.5 the second slash kills Brinolor; its sniper is switched off, its gun drops to
        // y 0.7, and the super bar climbs to 2.
        Assert.True(level.brinolorHealth.currentHealth <= 0);
        Assert.True(level.brinolorHealth.animator.GetBool("IsDead"));
        Assert.False(level.sniper.enabled);
        Assert.Equal(0.7f, level.sniperGun.position.y, 3);
        Assert.Equal(2, level.superBar.slider.value);
    }

    [Fact]
    public void ArmourComesAboveTransitionLivesAndGoesWhenSpentBelow()
    {
        Run("1");
        // Contact at 5.2 lifts energy to 6000, which switches on armour set 1 and the changing
        // flag; the gun and run speed 30 show one frame later.
        Place(5.2f);
        Run("1");
        Assert.Equal(6000, Energy);
        Assert.Equal(1, level.movement.armourSet);
        Assert.True(level.slasher.GetBool("ArmourChanging"));
        Run("1");
        Assert.True(level.gunPivot.gameObject.activeSelf);
        Assert.Equal(30, level.movement.runSpeed);
        Run("25");
        Assert.False(level.slasher.GetBool("ArmourChanging"));

        // 5015 sits just above the 5000 asserted once the armour is spent, so the shots in the
        // next 12 frames cross that line and drop the armour and its bar.
        level.combat.lives = 5015;
        level.armourBar.SetSuper(4);
        Run("12 Mouse0 Mouse=5,0.3");
        Assert.Equal(5000, Energy);
        Assert.Equal(0, level.movement.armourSet);
        Assert.Equal(0, level.armourBar.slider.value);
        Run("1");
        Assert.False(level.gunPivot.gameObject.activeSelf);
    }

    [Fact]
    public void GunShotsCostEnergyAndKnockEnemiesAwayFromTheShot()
    {
        level.combat.lives = 6000;
        Place(12);
        Run("3 Mouse=8,0.3", "10 Mouse0 Mouse=8,0.3", "30");
        // The cast applies before the division, and each shot costs 10, so energy falling from
        // 6000 to 5970 counts 3 shots and expects Brinolor at 500 - 150 = 350.
        int shots = (int)(6000 - Energy) / 10;
        Assert.True(shots >= 2);
        Assert.Equal(500 - 50 * shots, level.brinolorHealth.currentHealth);
        Assert.Equal(1, level.brinolorHealth.Rb2D.velocity.x, 3);

        float before = Energy;
        Place(-20);
        Run("3 Mouse=-8,0.3", "10 Mouse0 Mouse=-8,0.3", "30");
        shots = (int)(before - Energy) / 10;
        Assert.True(shots >= 2);
        Assert.Equal(1000 - 50 * shots, level.garnonoHealth.currentHealth);
        Assert.Equal(-1, level.garnonoHealth.Rb2D.velocity.x, 3);

        // Charge mode: the press starts a charge, the release fires one shot.
        level.bulletPrefab.damageLevel = 2;
        before = Energy;
        // Press for one frame, then hold for 20; no bullet exists until the release frame, which
        // makes one bullet for 20 energy.
        Run("1 V", "1 Mouse0", "20 Mouse0");
        Assert.Equal(0, Level.Count<Bullet>());
        Run("1");
        Assert.Equal(1, Level.Count<Bullet>());
        Assert.Equal(before - 20, Energy);
    }

    /// <summary>
    /// The mouse offset is taken from the player's position, and the expected aim runs from the
    /// pivot to that point. Comparing it with gunPivot.right requires the gun's world x axis to
    /// point there whichever way the player faces.
    /// </summary>
    void AssertAimsAtMouse(float x, float y)
    {
        Vector3 pivot = level.gunPivot.position;
        Vector3 player = level.player.transform.position;
        Vector3 wanted = new Vector3(player.x + x - pivot.x, player.y + y - pivot.y, 0);
        wanted.Normalize();
        Assert.Equal(wanted.x, level.gunPivot.right.x, 3);
        Assert.Equal(wanted.y, level.gunPivot.right.y, 3);
    }

    [Fact]
    public void GunPointsAtTheMouseFacingEitherWay()
    {
        // 6000 energy makes the gun active for aiming.
        level.combat.lives = 6000;
        Run("3 Mouse=3,2");
        AssertAimsAtMouse(3, 2);
        Run("1 Mouse=-3,-2");
        AssertAimsAtMouse(-3, -2);
        // Turning left with the mouse still up and left checks that aim does not mirror with the
        // body.
        Run("2 Horizontal=-1 Mouse=-3,2");
        Assert.False(level.controller.m_FacingRight);
        AssertAimsAtMouse(-3, 2);
        Run("1 Mouse=3,-2");
        AssertAimsAtMouse(3, -2);
    }

    [Fact]
    public void ContactAddsEnergyUnarmouredOrHitsTheArmourBar()
    {
        Run("1");
        // Unarmoured, contact adds energy up to 6000 and takes the super bar from 3 to 2.
        level.superBar.SetSuper(3);
        Place(5.2f);
        Run("1");
        Assert.Equal(6000, Energy);
        Assert.Equal(2, level.superBar.slider.value);

        // Stepping away ends the overlap, so the next contact is a new pair and Physics2D.Step
        // sends it again as an enter.
        Place(0);
        Run("1");
        level.armourBar.SetSuper(3);
        Place(5.2f);
        Run("1");
        // Armoured, the same contact leaves energy at 6000 and costs the armour bar one step
        // instead.
        Assert.Equal(6000, Energy);
        Assert.Equal(2, level.armourBar.slider.value);
        Assert.Equal(1, level.superBar.slider.value);
    }

    [Fact]
    public void DiesAtNoEnergyWithTheDeathScreenAndOverMaxHealthWithout()
    {
        Run("1");
        for (int slash = 0; slash < 5; slash++)
        {
            // Each slash is followed by 17 frames before the next one.
            Run("1 Mouse0", "17");
        }
        Assert.Equal(0, Energy);
        Assert.True(PlayerCombat.dead);
        Assert.True(level.slasher.GetBool("IsDead"));
        Assert.False(level.controller.enabled);
        // Death disables the controller, lowers the gun pivot to 1.05, shows the death screen and
        // clears every icon; ten frames of walking then leave x at 0.
        Assert.Equal(1.05f, level.gunPivot.position.y, 3);
        Assert.True(level.deathScreen.activeSelf);
        Assert.Equal(0, level.icons.Count(i => i.enabled));
        Run("10 Horizontal=1");
        Assert.Equal(0, level.player.transform.position.x, 3);

        level = new Level();
        // 8500 energy marks the player dead within one frame but leaves the death screen hidden.
        level.combat.lives = 8500;
        Run("1");
        Assert.True(PlayerCombat.dead);
        Assert.False(level.deathScreen.activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        level.combat.lives = 6000;
        Run("2", "1 Escape");
        Assert.True(PauseMenu.Paused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(level.pauseScreen.activeSelf);
        float time = Time.time;
        Quaternion aim = level.gunPivot.rotation;
        // While paused, Time.time stays put and dash, V, Mouse0, walking and aiming all change
        // nothing.
        Run("1 dash", "1 V", "1 Mouse0", "5 Horizontal=1 Mouse=0,5");
        Assert.Equal(time, Time.time);
        Assert.Equal(6000, Energy);
        Assert.False(level.controller.Dashing);
        Assert.Equal(0, level.combat.gunMode);
        Assert.Equal(aim, level.gunPivot.rotation);
        Assert.Equal(0, level.player.transform.position.x);

        Run("1 Escape");
        Assert.False(PauseMenu.Paused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(level.pauseScreen.activeSelf);

        // Unarmoured, a click on the pause screen is no slash either.
        level.combat.lives = 5000;
        Run("1", "1 Escape", "1 Mouse0");
        Assert.Equal(5000, Energy);
    }

    [Fact]
    public void SniperSeesShootsAndTurnsBothWaysWithItsLaser()
    {
        Run("1");
        Vector3 end = level.laser.GetPosition(1);
        // With nothing in its line, the laser reaches 100 units straight ahead of the fire point.
        Assert.Equal(level.sniperFirePoint.position.x + 100, end.x, 3);
        Assert.Equal(level.sniperFirePoint.position.y, end.y, 3);

        Place(25);
        Run("1");
        Assert.True(level.sniper.detected);
        // A flash appears on the second frame after sighting and is gone 4 to 6 frames later; the
        // hit then raises energy to 5050.
        Assert.Equal(2, FramesUntil(() => Level.Count<bulletFlash>() == 1));
        Assert.InRange(FramesUntil(() => Level.Count<bulletFlash>() == 0), 4, 6);
        FramesUntil(() => Energy > 5000);
        Assert.Equal(5050, Energy);
        Assert.True(Level.Count<bulletDestroy>() > 0);
        Assert.InRange(FramesUntil(() => Level.Count<bulletDestroy>() == 0), 4, 6);
        // The laser now ends at 24.5, half a unit before the player's centre at 25, where Linecast
        // meets his box and returns origin + ray * near.
        Assert.Equal(24.5f, level.laser.GetPosition(1).x, 3);

        // Turned left by the player on its left, the sniper must look left to see him again.
        Place(15);
        Run("2");
        Assert.Equal(180, level.brinolor.transform.eulerAngles.y, 3);
        Place(8);
        Run("2");
        Assert.False(level.sniper.detected);
        Assert.Equal(Quaternion.Euler(0, 0, 0), level.sniperGun.localRotation);
        Place(12);
        Run("2");
        Assert.True(level.sniper.detected);
    }

    [Fact]
    public void GarnonoWiresCatchThePlayerUntilTheyEndOrHeDies()
    {
        // A wire length of 1.5 is set before the first frame, so the attack uses it.
        level.garnonoAttack.wireLength = 1.5f;
        Run("1");
        Place(-25);
        Run("1");
        Assert.True(level.garnonoAttack.attacking);
        Assert.Equal(6000, Energy);
        Run("1");
        Assert.Equal(1, Level.Count<WireAttackSD>());
        // The wire spawns at the player's x and cuts his walk speed to 1; 50 frames inside it take
        // energy from 6000 to 7000.
        Assert.Equal(level.player.transform.position.x, level.garnonoAttack.newInstance.transform.position.x);
        Assert.Equal(1, level.controller.walkspeed);
        Run("50");
        Assert.Equal(7000, Energy);
        Run("25");
        Assert.False(level.garnonoAttack.attacking);
        Assert.Equal(0, Level.Count<WireAttackSD>());
        // After the attack ends it stays off for at least 25 frames and is back within 55.
        Run("25");
        Assert.False(level.garnonoAttack.attacking);
        Run("30");
        Assert.True(level.garnonoAttack.attacking);

        // The change is made on the prefab, and Instantiate clones components memberwise, so every
        // later bullet carries 1000 damage. Killing Garnono ends its attack and removes the wire.
        level.bulletPrefab.bulletDamage = 1000;
        Run("10 Mouse0 Mouse=-8,0.3", "10");
        Assert.True(level.garnonoHealth.currentHealth <= 0);
        Assert.False(level.garnonoAttack.attacking);
        Assert.Equal(0, Level.Count<WireAttackSD>());
    }

    [Fact]
    public void ParallaxLayersAndMirrorBodyFollowThePlayer()
    {
        Run("1");
        Vector3 start = level.player.transform.position;
        Run("10 Horizontal=1");
        // The first layer moves by 0.2 of the player's x travel and, after the jump, 0.1 of his y
        // travel. The mirror body moves at -80, ten times the walk speed of 8 in the other
        // direction.
        Assert.Equal((level.player.transform.position.x - start.x) * 0.2f, level.firstLayer.transform.localPosition.x, 3);
        Assert.Equal(-80, level.mirrorBody.velocity.x, 3);
        Run("1 Jump", "10");
        Assert.Equal((level.player.transform.position.y - start.y) * 0.1f, level.firstLayer.transform.localPosition.y, 3);
    }
}
