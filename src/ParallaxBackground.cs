/*
 * Moves every child parallax layer when the camera moves. At Start it takes its ParallaxCamera,
 * falling back to the one on the main camera, and subscribes Move to its translate callback. It
 * then gathers the children that carry a ParallaxLayer and forwards each camera delta to them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes the layers follow the camera in the editor as well as in play.
/// </summary>
[ExecuteInEditMode]
public class ParallaxBackground : MonoBehaviour {
    private List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

    public ParallaxCamera parallaxCamera;

    void Start () {

        if (parallaxCamera == null)
            parallaxCamera = Camera.main.GetComponent<ParallaxCamera>();

        if (parallaxCamera != null)
            parallaxCamera.onCameraTranslate += Move;

        SetLayers();
    }

    void SetLayers()
    {
        // Clearing first means a repeated call does not add the same layers twice.
        parallaxLayers.Clear();

        for (int i = 0; i < transform.childCount; i++)
        {
            ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();
            if(layer != null)
            {
                // The name uses the child index, so the numbers skip any child without a
                // ParallaxLayer.
                layer.name = "Layer-" + i;
                parallaxLayers.Add(layer);
            }
        }
    }

    void Move(float delta, float deltay)
    {
        foreach(ParallaxLayer layer in parallaxLayers)
        {
            layer.Move(delta, deltay);
        }
    }
}
