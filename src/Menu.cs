/*
 * Runs the main menu: Start restores saved settings from PlayerPrefs, and the public methods
 * toggle panels and write changed settings back. Camera speed is a float under SpeedCam.
 * Background sound is an int under AudioFon, where 0 means on and 1 means off. OnePlayGame marks
 * that the intro panel was dismissed. LevelComplete is raised to at least 1 here, and the level
 * loaders read it later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject AudioFon;
    public GameObject PanelLevel;
    public GameObject PanelSettingPrivacyPolicy;
    public GameObject PanelPrivacyPolicy;
    public GameObject PanelSettings;
    public GameObject ButAudioTrue;
    public GameObject ButAudioFalse;
    public GameObject PanelOnePlay;
    public Slider SliderCam;
    public float SpeedCam;
    public Text TextSpeedCam;

void Start()
{
    // Frees and shows the cursor, which the gameplay script locks and hides.
    Cursor.lockState = CursorLockMode.None;
    Cursor.visible = true;
    if (PlayerPrefs.HasKey("SpeedCam"))
    {
        SliderCam.value = PlayerPrefs.GetFloat("SpeedCam");
        SpeedCam = PlayerPrefs.GetFloat("SpeedCam");
        TextSpeedCam.text = PlayerPrefs.GetFloat("SpeedCam").ToString();
    }
    else
    {
        // First run: the default of 0.181 is shown and saved, so later runs take the branch above.
        SliderCam.value = 0.181f;
        TextSpeedCam.text = 0.181f.ToString();
        SpeedCam = SliderCam.value;
        PlayerPrefs.SetFloat("SpeedCam", SpeedCam);
    }

    // The intro panel comes up on every start until PanelOnePlayGame stores this key.
    if (PlayerPrefs.HasKey("OnePlayGame"))
    {
        PanelOnePlay.SetActive(false);
    }
    else
    {
        PanelOnePlay.SetActive(true);
    }

    // GetInt gives 0 for a missing key, so a fresh install saves 1.
    if (PlayerPrefs.GetInt("LevelComplete") < 1)
    {
        PlayerPrefs.SetInt("LevelComplete", 1);
    }

    // With no saved audio choice, these objects keep the states set in the scene.
    if (PlayerPrefs.HasKey("AudioFon"))
    {
        if (PlayerPrefs.GetInt("AudioFon") == 0)
        {
            AudioFon.SetActive(true);
            ButAudioTrue.SetActive(true);
            ButAudioFalse.SetActive(false);
        }

        if (PlayerPrefs.GetInt("AudioFon") == 1)
        {
            AudioFon.SetActive(false);
            ButAudioTrue.SetActive(false);
            ButAudioFalse.SetActive(true);
        }
    }
}

    /// <summary>
    /// Reads the slider on each call and saves the value at once, so no separate save step is
    /// needed.
    /// </summary>
    public void SpeedCmVCam()
    {
        SpeedCam = SliderCam.value;
        TextSpeedCam.text = SpeedCam.ToString();
        PlayerPrefs.SetFloat("SpeedCam",SpeedCam);
    }

    public void OpenPanelLevel()
    {
        PanelLevel.SetActive(true);
    }

    public void ClosePanelLevel()
    {
        PanelLevel.SetActive(false);
    }

    public void OpenPanelSettingsPrivPol()
    {
        PanelSettingPrivacyPolicy.SetActive(true);
    }

    public void ClosePanelSettingsPrivPol()
    {
        PanelSettingPrivacyPolicy.SetActive(false);
    }

    /// <summary>
    /// The privacy and settings panels swap, with one shown while the other is hidden.
    /// </summary>
    public void OpenPanelPrivPolisy()
    {
        PanelPrivacyPolicy.SetActive(true);
        PanelSettings.SetActive(false);
    }

    public void OpenPanelSettings()
    {
        PanelPrivacyPolicy.SetActive(false);
        PanelSettings.SetActive(true);
    }

    /// <summary>
    /// Keeps the two buttons opposite so the visible one reflects the current state, and saves 0 to
    /// match what Start restores.
    /// </summary>
    public void AudioFonTrue()
    {
        AudioFon.SetActive(true);
        ButAudioTrue.SetActive(true);
        ButAudioFalse.SetActive(false);
        PlayerPrefs.SetInt("AudioFon",0);
    }

    public void AudioFonFalse()
    {
        AudioFon.SetActive(false);
        ButAudioFalse.SetActive(true);
        ButAudioTrue.SetActive(false);
        PlayerPrefs.SetInt("AudioFon", 1);
    }

    public void PanelOnePlayGame()
    {
        PlayerPrefs.SetInt("OnePlayGame", 1);
        PanelOnePlay.SetActive(false);
    }

    public void KakIgratiOpen()
    {
        PanelOnePlay.SetActive(true);
    }

    public void ExitInGame()
    {
        Application.Quit();
    }

    public void MyGameInGooglPlay()
    {
        Application.OpenURL(" https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
}
