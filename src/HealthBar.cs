/*
 * Shows the player's lives as up to eight images, one per whole thousand. Each frame it floors
 * PlayerCombat.lives / 1000 to a count n. It enables images 1 to n and disables the rest, so 5999
 * gives 5, with health1 to health5 shown and health6 to health8 hidden. Counts outside 0 to 8
 * match no branch, so the images keep whatever they last showed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public float maxHealth = 8000;
    public Image health1;
    public Image health2;
    public Image health3;
    public Image health4;
    public Image health5;
    public Image health6;
    public Image health7;
    public Image health8;
    public PlayerCombat Combat;
    /// <summary>
    /// Whole thousands in Combat.lives, compared below with the exact values 0 to 8.
    /// </summary>
    double lives;

    // Start is called before the first frame update
    void Start()
    {
        // Seeds the count before the first Update, which recomputes it every frame anyway.
        lives = Combat.lives / 1000;
        lives = System.Math.Floor(lives);
    }

    void Update()
    {
        // Combat.lives is a float, so the division keeps the fraction. Without the Floor, 5500
        // would give 5.5, match none of the == tests and leave the bar unchanged.
        lives = Combat.lives / 1000;
        lives = System.Math.Floor(lives);
        // The branches are tested in sequence, but only one can match because lives holds a single
        // value. A value of 9000 or more gives 9 or more and matches nothing.
        if (lives == 8)
        {
            // Each line fetches the Image on the same GameObject as the referenced image and
            // toggles its visibility.
            health8.GetComponent<Image>().enabled = true;
            health7.GetComponent<Image>().enabled = true;
            health6.GetComponent<Image>().enabled = true;
            health5.GetComponent<Image>().enabled = true;
            health4.GetComponent<Image>().enabled = true;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 7000 to 7999: only the eighth image is hidden.
        if (lives == 7)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = true;
            health6.GetComponent<Image>().enabled = true;
            health5.GetComponent<Image>().enabled = true;
            health4.GetComponent<Image>().enabled = true;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 6000 to 6999: the top two are hidden.
        if (lives == 6)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = true;
            health5.GetComponent<Image>().enabled = true;
            health4.GetComponent<Image>().enabled = true;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 5000 to 5999: the top three are hidden.
        if (lives == 5)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = true;
            health4.GetComponent<Image>().enabled = true;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 4000 to 4999: four are shown.
        if (lives == 4)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = false;
            health4.GetComponent<Image>().enabled = true;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 3000 to 3999: three are shown.
        if (lives == 3)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = false;
            health4.GetComponent<Image>().enabled = false;
            health3.GetComponent<Image>().enabled = true;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 2000 to 2999: two are shown.
        if (lives == 2)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = false;
            health4.GetComponent<Image>().enabled = false;
            health3.GetComponent<Image>().enabled = false;
            health2.GetComponent<Image>().enabled = true;
            health1.GetComponent<Image>().enabled = true;
        }
        // 1000 to 1999: only health1 is shown.
        if (lives == 1)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = false;
            health4.GetComponent<Image>().enabled = false;
            health3.GetComponent<Image>().enabled = false;
            health2.GetComponent<Image>().enabled = false;
            health1.GetComponent<Image>().enabled = true;
        }
        // 0 to 999 hides all eight. A negative lives such as -1 floors to -1, skips this branch
        // and leaves the previous images.
        if (lives == 0)
        {
            health8.GetComponent<Image>().enabled = false;
            health7.GetComponent<Image>().enabled = false;
            health6.GetComponent<Image>().enabled = false;
            health5.GetComponent<Image>().enabled = false;
            health4.GetComponent<Image>().enabled = false;
            health3.GetComponent<Image>().enabled = false;
            health2.GetComponent<Image>().enabled = false;
            health1.GetComponent<Image>().enabled = false;
        }
    }
}
