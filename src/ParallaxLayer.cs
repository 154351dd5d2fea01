/*
 * Moves this layer along with the camera by parallaxFactor of each delta, and by half that
 * vertically: factor 0.4 and camera +1 x gives +0.4.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxLayer : MonoBehaviour
{
    public float parallaxFactor;

    public void Move(float delta, float deltay)
    {
        Vector3 newPos = transform.localPosition;
        newPos.x -= delta * parallaxFactor;
        newPos.y -= deltay * (parallaxFactor/2);
        

        transform.localPosition = newPos;
    }
}
