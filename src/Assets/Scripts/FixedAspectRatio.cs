/*
 * Forces the attached camera to a square 1:1 aspect ratio.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class FixedAspectRatio : MonoBehaviour
{



    void Awake()
    {
       gameObject.camera.aspect = 1.0f;
    }


}
