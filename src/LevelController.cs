/*
 * Reads the highest completed level from PlayerPrefs at startup and makes the level buttons up to
 * that number interactable. The others keep the state set in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    public int LevelComplete;
    public Button LV2, LV3, LV4, LV5, LV6, LV7, LV8, LV9, LV10, LV11, LV12;

    public void Start()
    {
        // GetInt returns 0 when the key is missing, so on a fresh save no button is enabled here.
        LevelComplete = PlayerPrefs.GetInt("LevelComplete");

        // The checks are cumulative. A stored 5 enables LV2 through LV5, and any value of 12 or
        // more enables all eleven buttons.
        if (LevelComplete >= 2)
        {
            LV2.interactable = true;
        }
        if (LevelComplete >= 3)
        {
            LV3.interactable = true;
        }
        if (LevelComplete >= 4)
        {
            LV4.interactable = true;
        }
        if (LevelComplete >= 5)
        {
            LV5.interactable = true;
        }
        if (LevelComplete >= 6)
        {
            LV6.interactable = true;
        }
        if (LevelComplete >= 7)
        {
            LV7.interactable = true;
        }
        if (LevelComplete >= 8)
        {
            LV8.interactable = true;
        }
        if (LevelComplete >= 9)
        {
            LV9.interactable = true;
        }
        if (LevelComplete >= 10)
        {
            LV10.interactable = true;
        }
        if (LevelComplete >= 11)
        {
            LV11.interactable = true;
        }
        if (LevelComplete >= 12)
        {
            LV12.interactable = true;
        }
    }
}
