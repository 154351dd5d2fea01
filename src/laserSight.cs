/*
 * Redraws a two-point line each frame from laserFirePoint, ending at the first collider the aim
 * ray hits. With no hit, the line ends defDistanceRay units out.
 */
using UnityEngine;

public class laserSight : MonoBehaviour
{
    [SerializeField] private float defDistanceRay = 100;

    public Transform laserFirePoint;
    public LineRenderer lineRenderer;

    Transform m_transform;

    void Awake()
    {
        m_transform = GetComponent<Transform>();
    }

    private void Update()
    {
        ShootLaser();
    }

    private void ShootLaser()
    {
        // Both casts start at laserFirePoint, where the drawn ray starts, so they hit the same thing.
        if (Physics2D.Raycast(laserFirePoint.position, transform.right))
        {

            RaycastHit2D _hit = Physics2D.Raycast(laserFirePoint.position, transform.right);
            Draw2DRay(laserFirePoint.position, _hit.point);
        }
        else
        {
            Draw2DRay(laserFirePoint.position, laserFirePoint.position + laserFirePoint.transform.right * defDistanceRay);
        }
    }

    void Draw2DRay(Vector2 startPos, Vector2 endPos)
    {
        lineRenderer.SetPosition(0, startPos);
        lineRenderer.SetPosition(1, endPos);
    }
}
