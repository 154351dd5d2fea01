// Stands in for the Unity engine's UI: an image that is shown or not, and a slider's value.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Slider : Component
    {
        float current;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, minValue, maxValue); }
        }
    }
}
