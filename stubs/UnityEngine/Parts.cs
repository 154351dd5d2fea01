// Stands in for the Unity engine: animator, line, camera, gizmos and attributes. Nothing is drawn
// or played: parameters and points are kept for the scripts and the start to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Length of the one clip, whose end sends animationDone; 0 for none.
        /// </summary>
        public float clipLength;
        internal float played;
        internal bool clipDone;

        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out float value) && value != 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = 1; }

        internal override void Cloned()
        {
            parameters = new Dictionary<string, float>(parameters);
            played = 0;
            clipDone = false;
        }
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    /// <summary>
    /// The screen shows the world about the camera, a unit to a pixel.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main
        {
            get { return Host.Live<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(transform.position.x + position.x, transform.position.y + position.y, position.z);
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}
