using UnityEngine;

public class Pivot : MonoBehaviour
{
	public CharacterController2D myPlayer;

	// Update is called once per frame
	void Update()
	{
		// While paused the gun keeps its last aim.
		if (!PauseMenu.Paused)
		{
			//calculates the direction between the weapon and the mouse, subtracting the player position to get 0,0
			Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
			difference.Normalize();

			//then calculates the angle between the pivot and the cursor
			float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
			// Angle in degrees from -180 to 180, with 0 pointing right.
			transform.rotation = Quaternion.Euler(0f, 0f, rotation_z);

			// When the player faces left the pivot is turned 180 degrees about y so the gun points
			// along the mirrored body.
			if (!myPlayer.m_FacingRight)
			{
				transform.localRotation = Quaternion.Euler(0f, 180f, rotation_z);
			}
			// Aiming behind the facing side flips the sprite about x and negates the angle so the
			// gun is not drawn upside down.
			if (rotation_z > 90f || rotation_z < -90f)
			{
				if (myPlayer.m_FacingRight)
				{
					transform.localRotation = Quaternion.Euler(180f, 0f, -rotation_z);
				}
				else if (!myPlayer.m_FacingRight)
				{
					transform.localRotation = Quaternion.Euler(180f, 180f, -rotation_z);
				}
			}
		}
	}
	//makes the gun drop to its knees
	public void die()
	{
		transform.rotation = Quaternion.Euler(0f, 0f, -20f);
		float currentPos = transform.position.y;
		// z is forced to 0 here, discarding any existing depth.
		transform.position = new Vector3(transform.position.x, currentPos - 0.25f, 0);
		

	}

	void KnockBack(float knockBack)
	{

	}
}
