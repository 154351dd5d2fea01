/*
 * Reports camera movement to subscribers. Each frame it compares the position with the last stored
 * x and y, passes old minus new for each axis to onCameraTranslate on any change, then stores the
 * new position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxCamera : MonoBehaviour
{
    public delegate void ParallaxCameraDelegate(float deltaMovement, float deltaMovementy);
    public ParallaxCameraDelegate onCameraTranslate;
    private float oldPosition;
    private float oldPositiony;

    void Start()
    {
        oldPosition = transform.position.x;
        oldPositiony = transform.position.y;
    }

    void Update()
    {
        if (transform.position.x != oldPosition || transform.position.y != oldPositiony)
        {
            if (onCameraTranslate != null)
            {
                // A move from x 2 to x 3 gives delta -1, so the delta is the negative of the
                // camera's motion.
                float delta = oldPosition - transform.position.x;
                float deltay = oldPositiony - transform.position.y;
                onCameraTranslate(delta, deltay);
            }

            // The position is stored even with no subscriber, so a subscriber added later does not
            // receive the accumulated jump.
            oldPosition = transform.position.x;
            oldPositiony = transform.position.y;
        }
    }
}
