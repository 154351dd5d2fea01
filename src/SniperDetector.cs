/*
 * Each frame, sets the gun's detected flag when a line cast in the sniper's facing direction
 * reaches the player. It clears the flag and restores the gun's rest pose once the player is
 * farther than SniperRange from this detector.
 */
using UnityEngine;

public class SniperDetector : MonoBehaviour
{
    public GameObject Player;
    public float SniperRange = 10f;
    public Transform brinolorBody;
    public Transform castPoint;
    public SniperPivotShoot shoot;
    public float distancetoPlayer;

    void Update()
    {
        this.distancetoPlayer = Vector2.Distance(Player.transform.position, transform.position);

        if (CanSeePlayer(SniperRange))
        {
            this.shoot.detected = true;
        }

        // Distance, not sight, ends detection, so the player stays targeted behind cover while in
        // range.
        if (this.shoot.detected && this.distancetoPlayer > this.SniperRange)
        {
            this.shoot.defaultStance();
            this.shoot.detected = false;
        }
    }

    public bool CanSeePlayer(float range)
    {
        bool val = false;
        float castDistance = range;

        // The body turns 180 degrees about Y to face left, so its angle about Y picks the side.
        if(brinolorBody.eulerAngles.y == 0)
        {
            castDistance = range;
        } else if(brinolorBody.eulerAngles.y == 180)
        {
            castDistance = -range;
        }

        // A facing angle other than exactly 0 or 180 leaves the cast pointing right.
        Vector2 endPosition = castPoint.position + Vector3.right * castDistance;
        

        // The mask limits hits to the Player layer, and the tag test below also requires the
        // Player tag.
        RaycastHit2D hit = Physics2D.Linecast(castPoint.position, endPosition, 1 << LayerMask.NameToLayer("Player"));

        if(hit.collider != null)
        {
            if(hit.collider.gameObject.CompareTag("Player"))
            {
                val = true;
            }
            else
            {
                val = false;
            }
        }

        return val;
    }

}
