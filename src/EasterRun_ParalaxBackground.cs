/*
 * Scrolls a background with the camera by a per-axis factor and jumps it forward by whole texture
 * widths so it seems endless.
 */
using UnityEngine;

public class EasterRun_ParalaxBackground : MonoBehaviour
{
    [SerializeField]
    private Vector2 parallaxEffectMultiplier;

    private Transform cameraTransform;
    private Vector3 lastCameraPosition;

    private float textureUnitSizeX;

    private void Awake()
    {
        // The camera is found by the object name Camera.
        cameraTransform = GameObject.Find("Camera").transform;
        lastCameraPosition = cameraTransform.position;

        Sprite s = GetComponent<SpriteRenderer>().sprite;
        Texture2D t = s.texture;
        // World width of the texture: for example 1024 pixels at 100 pixels per unit gives 10.24
        // units.
        textureUnitSizeX = t.width / s.pixelsPerUnit;

    }

    

    void FixedUpdate()
    {

        var deltaMovement = cameraTransform.position - lastCameraPosition;


        // A multiplier of 1 moves with the camera; 0 leaves the layer fixed in world space.
        transform.position += new Vector3(deltaMovement.x * parallaxEffectMultiplier.x, deltaMovement.y * parallaxEffectMultiplier.y);
        lastCameraPosition = cameraTransform.position;

        // Once the camera is a full texture width away, the layer is moved next to the camera x,
        // keeping the leftover distance from the modulo.
        if (Mathf.Abs(cameraTransform.position.x - transform.position.x) >= textureUnitSizeX)
        {
            float offsetPosX = (cameraTransform.position.x - transform.position.x) % textureUnitSizeX;

            transform.position = new Vector3(cameraTransform.position.x + offsetPosX, transform.position.y);

        }
    }

   
}
