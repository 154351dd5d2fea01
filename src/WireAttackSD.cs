using UnityEngine;

public class WireAttackSD : MonoBehaviour
{
    public Animator wireAnimator;
    public GameObject player;

    void Start()
    {
        player = GameObject.Find("Player");
        wireAnimator.SetBool("Active", true);
    }

    // Update is called once per frame
    void Update()
    {
        // destroyWire is a static flag on GarnonoAttack, so while it is set every wire is
        // removed.
        if (GarnonoAttack.destroyWire)
        {
            Destroy(gameObject);
        }

        // Runs after the destroy call, since Destroy takes effect at the end of the frame.
        transform.position = player.transform.position;
    }
}
