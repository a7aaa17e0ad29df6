using UnityEngine;
using Cinemachine;

public class CameraControllerPlayer : MonoBehaviour
{
    public Transform CameraPlayer;
    public CinemachineVirtualCamera CmVCam;
    public float minimumAngle;
    public float maximumAngle;
    public float mouseSensitivity;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // The saved "SpeedCam" value replaces the Inspector value, which is used only when nothing
        // has been saved.
        mouseSensitivity = PlayerPrefs.GetFloat("SpeedCam", mouseSensitivity);

        // The same sensitivity drives both POV axes, so the virtual camera turns equally fast
        // horizontally and vertically.
        CmVCam.GetCinemachineComponent<CinemachinePOV>().m_HorizontalAxis.m_MaxSpeed = mouseSensitivity;
        CmVCam.GetCinemachineComponent<CinemachinePOV>().m_VerticalAxis.m_MaxSpeed = mouseSensitivity;

    }

    private void LateUpdate()
    {
        float camX = Input.GetAxis("Mouse X");
        float camY = Input.GetAxis("Mouse Y");

        // Yaw turns about the world's up axis and pitch stays between minimumAngle and maximumAngle,
        // so the view neither rolls nor flips over.
        Vector3 angles = CameraPlayer.rotation.eulerAngles;
        // Euler x comes back in 0–360, so 350 becomes -10 before clamping; with camY 2 and
        // sensitivity 3 the pitch becomes -16, and a positive camY lowers the pitch.
        float pitch = Mathf.Clamp((angles.x > 180f ? angles.x - 360f : angles.x) - camY * mouseSensitivity, minimumAngle, maximumAngle);
        CameraPlayer.rotation = Quaternion.Euler(pitch, angles.y + camX * mouseSensitivity, 0f);
    }
}
