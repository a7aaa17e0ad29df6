/*
 * Starts scene loads and shows their progress on a fill image and percentage text while the
 * loading panel is visible. Start records the active build index and a resume level from
 * PlayerPrefs. Each of the three public load methods shows the panel, runs one asynchronous load
 * coroutine and turns this object by one degree. Other methods reload the current scene by name or
 * open external web pages.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    public int LoadLevel;
    public GameObject LoadScenes;
    public Image LoadImage;
    public Text TextLoad;
    public Quaternion Butrotation;

    public int sceneIndex;
    public int LastLevel;
    /// <summary>
    /// Loads the scene at build index LoadLevel; each frame until it is done, the image fill equals
    /// the progress and the text shows it as a whole percent, so 0.45 reads 45%.
    /// </summary>
    private IEnumerator LoadLVMenu()
	{	
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(LoadLevel);
		while	(!asyncLoad.isDone)
		{
			float loadProgress = asyncLoad.progress;
			LoadImage.fillAmount = loadProgress;
			TextLoad.text = string.Format("{0:0}%" ,loadProgress*100f);
			yield return null;
		}
	}

    /// <summary>
    /// Same loop for sceneIndex + 1, so Start must have run first to put the active build index in
    /// sceneIndex.
    /// </summary>
    private IEnumerator LoadNextLevel()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex + 1);
        while (!asyncLoad.isDone)
        {
            float loadProgress = asyncLoad.progress;
            LoadImage.fillAmount = loadProgress;
            TextLoad.text = string.Format("{0:0}%", loadProgress * 100f);
            yield return null;
        }
    }

    private IEnumerator LoadLastLevel()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(LastLevel);
        while (!asyncLoad.isDone)
        {
            float loadProgress = asyncLoad.progress;
            LoadImage.fillAmount = loadProgress;
            TextLoad.text = string.Format("{0:0}%", loadProgress * 100f);
            yield return null;
        }
    }

    public void Start()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        // LastLevel, used by LastSaveLevel, takes the saved LevelComplete value only when the
        // SpeedCam key exists; otherwise it is 1.
        if (PlayerPrefs.HasKey("SpeedCam"))
        {
            LastLevel = PlayerPrefs.GetInt("LevelComplete");
        }
        else
        {
            LastLevel = 1;
        }
    }
    
    /// <summary>
    /// Each call multiplies the rotation by a one-degree turn about the z axis, so repeated calls
    /// add up.
    /// </summary>
    void Rotation()
	{
		Butrotation = Quaternion.AngleAxis(1f, new Vector3(0f,0f,2f));
		transform.rotation *= Butrotation;
	}


    public void LoadScenMenu()
    {
        LoadScenes.SetActive(true);
        StartCoroutine(LoadLVMenu());
        Rotation();
    }

    public void LoadNEXTscene()
    {
        // Opens the next level only when it raises the saved value, so replaying an earlier
        // level never lowers progress.
        if (PlayerPrefs.GetInt("LevelComplete") < sceneIndex + 1)
        {
            PlayerPrefs.SetInt("LevelComplete", sceneIndex + 1);
        }

        LoadScenes.SetActive(true);
        StartCoroutine(LoadNextLevel());
        Rotation();
    }

    public void LastSaveLevel()
    {
        LoadScenes.SetActive(true);
        StartCoroutine(LoadLastLevel());
        Rotation();
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OpenGooglePlayOtziv()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("https://studio.example/privacy-policy");
    }
}
