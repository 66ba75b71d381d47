using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    private float camPosY;
    private Vector3 camPos;
    // Start is called before the first frame update
    void Start()
    {
        // Vector3 is a struct, so this is a copy, and each key press also puts x and z back to
        // their start values.
        camPos = this.transform.position;
        camPosY = camPos.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Jumps 10 units per press, not per frame held.
            camPosY += 10;
            camPos.y = camPosY;
            this.transform.position = camPos;
        }
        
        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            camPosY -= 10;
            camPos.y = camPosY;
            this.transform.position = camPos;
        }
    }
}
