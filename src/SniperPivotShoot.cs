/*
 * Aims the gun pivot at the player and fires PurpleBullet prefabs at a fixed rate while detected
 * is true; SniperDetector sets and clears that flag. Aiming also turns the whole body to face the
 * player. die tilts and lowers the pivot when the sniper dies.
 */
using UnityEngine;

public class SniperPivotShoot : MonoBehaviour
{
    public CharacterController2D myPlayer;
    public PurpleBullet bulletPrefab;
    public float bulletDamage = 2000f;
    public GameObject BrinolorBody;

    public float fireRate = 0.75f;
    float fireTimer;
    public Transform firePoint;
    public bool detected;
    float Defaultx;
    float Defaulty; 
    float Defaultz;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (detected == true)
        {
            aimShoot();
            shot();
        }
    }

    public void defaultStance() {
        this.transform.localRotation = Quaternion.Euler(Defaultx,Defaulty,Defaultz);
    }

    public void aimShoot()
    {
        Vector3 difference = myPlayer.transform.position - transform.position;
        difference.Normalize();

        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        
        float brinolorZ = BrinolorBody.transform.eulerAngles.z;
        
        transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);
        
        if(brinolorZ == 180) {
            transform.localRotation = Quaternion.Euler(0f, 180f, rotationZ);
        }


        // An angle past ±90 degrees means the player is on the left; for example, a difference of
        // (-1, 1) gives 135. The body then turns 180 about Y, and the pivot is mirrored about X
        // with the angle negated.
        if (rotationZ > 90 || rotationZ < -90) {
            BrinolorBody.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

            if (brinolorZ == 180) {
                transform.localRotation = Quaternion.Euler(180, 0, -rotationZ);
            }
            else if (brinolorZ == 0) {
                transform.localRotation = Quaternion.Euler(180, 180, -rotationZ);
            }

        }

        else {
            BrinolorBody.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }

    }

    void shot()
    {
        if (Time.time > fireTimer)
        {
            Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
            // Shots are 1 / fireRate seconds apart, so the default 0.75 gives about 1.33 seconds.
            fireTimer = Time.time + 1 / fireRate;
        }
    }

    public void die() {
        this.transform.rotation = Quaternion.Euler(0f, 0f, -10f);
        float v = transform.position.y;
        this.transform.position = new Vector3(this.transform.position.x, v - .8f, 0);
    }

    void KnockBack(float knockBack)
    {
        
    }
}
