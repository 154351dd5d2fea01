/*
 * Drives a UI slider as a super meter: it starts at zero, each attack adds one, each hit removes
 * one, and SetSuper sets any value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperBarScript : MonoBehaviour
{

    public Slider slider;


    // Start is called before the first frame update
    void Start() {

        SetMinSuper();
    }

    public void SetMinSuper() {
        slider.value = 0;
    }

    public void SetSuper(float super) {
        slider.value = super;
    }

    public void Attack() {
        slider.value += 1;
    }

    public void Hit() {
        slider.value -= 1;
    }


}
