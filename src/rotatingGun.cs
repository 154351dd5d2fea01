using UnityEngine;

/// <summary>
/// Holds a player reference and has an empty Update, so it has no behaviour yet.
/// </summary>
public class rotatingGun : MonoBehaviour
{
    public CharacterController2D myPlayer;

    // Update is called once per frame
    void Update()
    {
    }
}
