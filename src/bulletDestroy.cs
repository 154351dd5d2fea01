/*
 * Destroys the assigned Effect object when animationDone is invoked.
 */
using UnityEngine;

public class bulletDestroy : MonoBehaviour
{
    public GameObject Effect;

    void animationDone() {
        Destroy(Effect);
    }
}
