/*
 * Shows a loading panel and loads the scene named by LoadLevelNumber asynchronously, updating a
 * fill image and a percentage text each frame. Escape returns to the Menu scene when ESCFinishGame
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;

public class LoadLevel : MonoBehaviour
{
    public string LoadLevelNumber;
    public GameObject LoadPanelLoad;
    public Image LoadImage;
    public Text TextLoad;
    public Quaternion Butrotation;
    public bool ESCFinishGame;
    

    IEnumerator LoadSinxron()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(LoadLevelNumber);
        while (!asyncLoad.isDone)
        {
            float load = asyncLoad.progress;
            LoadImage.fillAmount = load;
            // The {0:0} format rounds to a whole number, so progress 0.456 shows as 46%.
            TextLoad.text = string.Format("{0:0}%", load * 100);
            yield return null;
        }

    }

    void Rotation()
    {
        // Turns the object by 1 degree about the Z axis. The axis is normalised, so its length of
        // 2 does not change the angle. This runs once per LoadLevels call.
        Butrotation = Quaternion.AngleAxis(1f, new Vector3(0, 0, 2));
        transform.rotation *= Butrotation;
    }

    public void LoadLevels()
    {
        LoadPanelLoad.SetActive(true);
        StartCoroutine(LoadSinxron());
        Rotation();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ESCFinishGame)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
