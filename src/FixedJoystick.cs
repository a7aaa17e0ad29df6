/*
 * Adds no behaviour of its own beyond what Joystick defines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{    
}
