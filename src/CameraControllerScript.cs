/*
 * Pans the camera each frame with WASD, or when the mouse is within panBoarderThickness pixels of
 * a screen edge. The scroll wheel raises or lowers it, and the position is kept inside the min and
 * max bounds from cameraData. Escape toggles all of this on and off.
 */
using UnityEngine;

public class CameraControllerScript : MonoBehaviour
{
    private bool doMovement = true;
    public  bool doScroll = true;

    public SO_CameraData cameraData;

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            doMovement = !doMovement; 
        }

        // While toggled off, the method returns here, so scrolling and clamping stop as well.
        if (!doMovement)
        {
            return;
        }

        // The else-if chain moves in only one direction per frame: forward wins over back, and
        // both win over sideways.
        if (Input.GetKey("w") || Input.mousePosition.y >= Screen.height - cameraData.panBoarderThickness)
        {
            transform.Translate(Vector3.forward * cameraData.panSpeed * Time.deltaTime);
        }
        else if (Input.GetKey("s") || Input.mousePosition.y <= cameraData.panBoarderThickness)
        {
            transform.Translate(Vector3.back * cameraData.panSpeed * Time.deltaTime);
        }
        else if (Input.GetKey("d") || Input.mousePosition.x >= Screen.width - cameraData.panBoarderThickness)
        {
            transform.Translate(Vector3.right * cameraData.panSpeed * Time.deltaTime);
        }
        else if (Input.GetKey("a") || Input.mousePosition.x <= cameraData.panBoarderThickness)
        {
            transform.Translate(Vector3.left * cameraData.panSpeed * Time.deltaTime);
        }

        if(doScroll)
        {
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            Vector3 pos = transform.position;

            // A positive scroll lowers y. The factor 1000 scales up the small per-frame wheel
            // delta before speed and frame time are applied.
            pos.y -= scroll * 1000 * cameraData.scrollSpeed * Time.deltaTime;
            pos.y = Mathf.Clamp(pos.y, cameraData.minY, cameraData.maxY);
            pos.x = Mathf.Clamp(pos.x, cameraData.minX, cameraData.maxX);
            pos.z = Mathf.Clamp(pos.z, cameraData.minZ, cameraData.maxZ);
            transform.position = pos;
        }
    }
}
