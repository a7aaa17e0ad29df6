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
        mouseSensitivity = PlayerPrefs.GetFloat("SpeedCam", mouseSensitivity);

        CmVCam.GetCinemachineComponent<CinemachinePOV>().m_HorizontalAxis.m_MaxSpeed = mouseSensitivity;
        CmVCam.GetCinemachineComponent<CinemachinePOV>().m_VerticalAxis.m_MaxSpeed = mouseSensitivity;

    }

    /// <summary>
    /// Runs after Update, so movement scripts have already moved the player before the view turns
    /// this frame.
    /// </summary>
    private void LateUpdate()
    {
        float camX = Input.GetAxis("Mouse X");
        float camY = Input.GetAxis("Mouse Y");

        // Yaw multiplies in local space, so after pitching, turns follow the tilted up axis.
        CameraPlayer.rotation *= Quaternion.AngleAxis(camX * mouseSensitivity, Vector3.up);
        // Mouse Y is negated so that moving the mouse forward pitches the view upward.
        CameraPlayer.rotation *= Quaternion.AngleAxis(-camY * mouseSensitivity, Vector3.right);
    }
}
