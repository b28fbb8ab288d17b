using UnityEngine;
using UnityEngine.UI;

public class cubeRotate : MonoBehaviour
{
    /// <summary>
    /// Lowest point of the hover; the cube moves between here and hoverDist above it.
    /// </summary>
    private Vector3 tempPos; //temp "original" position

    public float hoverDist = 0.5f; //how much hovering we want
    public float hoverSpeed = 0.0005f; //speed when hovering 
    private bool goingUp = true; //hovering bool so the cube can hover up and down
    private Vector3 hoverValue;
    // Start is called before the first frame update
    void Start()
    {
        tempPos = transform.position;
        // Step is per frame, not per second: at 60 fps, 0.0005 moves 0.03 units a second, so 0.5
        // takes about 17 s each way.
        hoverValue = new Vector3(0, hoverSpeed, 0);
    }

    // Update is called once per frame
    void Update()
    {
        //rotation of the cube!
        transform.Rotate(new Vector3(45, 95, 15) * Time.deltaTime);
    }

    void LateUpdate()
    {
        //hovering code for the cube
        if (goingUp)
        {
            // Can overshoot the top or bottom by one step before the direction flips.
            if(this.transform.position.y < tempPos.y + hoverDist)
            {
                this.transform.position += hoverValue;
            }
            else
            {
                goingUp = false;
            }
        }
        else
        {
            if (this.transform.position.y > tempPos.y)
            {
                this.transform.position -= hoverValue;
            }
            else
            {
                goingUp = true;
            }
        }
      }
    
}
