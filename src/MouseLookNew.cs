/*
 * Turns the object from mouse movement. Each frame the mouse deltas build a target angle pair, and
 * the applied angles ease toward that target. The applied angles are then clamped and composed
 * onto the rotation captured in Start.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLookNew : MonoBehaviour {
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;


	public float sensitivityX = 1f;
	public float sensitivityY = 1f;

    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -360F;
    public float maximumY = 360F;

    public float Damping = 1f;

    public float rotationX = 0;
    public float rotationY = 0;
    private float smrotationX;
    private float smrotationY;

    Quaternion originalRotation = new Quaternion();

    void Start()
	{

		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = false;
		// Captured once, so every later rotation is relative to the starting pose instead of
		// building up on the transform.
		originalRotation = transform.localRotation;

	}
	
	void Update()
	{
        smrotationX -= Input.GetAxis("Mouse X") * sensitivityX;
        smrotationY += Input.GetAxis("Mouse Y") * sensitivityY;

        // LerpAngle moves the fraction Damping*deltaTime of the remaining gap each frame, so with
        // Damping 1 at 60 fps the angle closes about 1/60 of the distance to the target per frame.
        rotationX = Mathf.LerpAngle(rotationX, smrotationX, Damping * Time.deltaTime);   //slow up camera motion
        rotationY = Mathf.LerpAngle(rotationY, smrotationY, Damping * Time.deltaTime);


        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);

        transform.localRotation = originalRotation * xQuaternion * yQuaternion;
        

	}
	
	public static float ClampAngle(float angle, float min, float max)
	{

        if (angle < -360F)
            angle += 360F;

        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
