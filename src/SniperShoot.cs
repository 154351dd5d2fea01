using UnityEngine;

/// <summary>
/// Holds references only; its Update is empty.
/// </summary>
public class SniperShoot : MonoBehaviour
{

    public Bullet bullet;
    public Animator gun;
    public SniperDetector Detector;

    // Update is called once per frame
    void Update()
    {
        
    }
}
