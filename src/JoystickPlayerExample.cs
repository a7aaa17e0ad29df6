/*
 * Each physics step, pushes a Rigidbody across the XZ plane using the joystick's axes.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{
    public float speed;
    public VariableJoystick variableJoystick;
    public Rigidbody rb;
    
    public void FixedUpdate()
    {
        Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
        // VelocityChange ignores mass and adds the vector straight to velocity.
        rb.AddForce (direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
