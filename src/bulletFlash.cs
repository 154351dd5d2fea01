/*
 * Destroys the assigned Flash object when animationDone is invoked.
 */
using UnityEngine;

public class bulletFlash : MonoBehaviour
{
    public GameObject Flash;

    void animationDone() {
        Destroy(Flash);
    }
}
