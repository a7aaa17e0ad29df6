/*
 * Controls the player in a level: camera-relative movement through a Rigidbody, a repeating
 * voice-command round, enemy damage, and handling for finishing, dying and exiting. Start resets
 * state and runs LoadGameCanvas, which hides the canvas, plays the opening clips and only then
 * sets TimerPlay. From there LateUpdate counts Timer up. Between 5 and 6 seconds it plays
 * SaimonGovorit and picks 1 or 2; at 8 seconds it plays a clip for that pick and resets Timer.
 * After pick 1, any movement input sets Health to 0. Reaching the finish lets Space load the next
 * level, and dying lets Space reload this one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
	public int sceneIndex;
    public Transform Player;
    public GameObject CanvasPlayer;
    public LoadScene CanvasPlr;
    public float LoadSecCanvasPlayer;

    public GameObject PanelGameOver;
    public GameObject PanelExit;
    public float SpeedRun;
    public Rigidbody _rb;
    public Transform CmVCam;
    public float horizontal;
    public float vertical;
    public GameObject PanelFinish;
    public int Health;
    

    public GameObject AudioFon;
    public GameObject LoadScene;
    public Image LoadImage;
    public Text TextLoad;
    public Quaternion Butrotation;
    public GameObject LookInFinish;

    public bool SearcFinish;
    public bool NextLevel;
    public bool ReloadScene;

    /// логика таймера
    public float Timer;
    public bool TimerPlay;

    /// логика говорит
    public int SaimonGovoritNumber;
    /// <summary>
    /// Guards the 5 to 6 second window so the cue plays once per round, until a command clip clears
    /// it.
    /// </summary>
    public bool SaimonGovori;
    public bool PolojitPlay;
    public bool OtritatPlay;
    public AudioSource Audiosources;
    public AudioClip SaimonGovorit;
    public AudioClip Begi;
    public AudioClip[] Polojitelnie;
    public AudioClip[] Otritatelnie;
    
    public void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Finish"))
        {
            NextLevel = true;
            PanelFinish.SetActive(true);
            SpeedRun = 0;
            Player.GetComponent<CapsuleCollider>().enabled = false;
            AudioFon.GetComponent<AudioSource>().volume = 0.2f;
            // With the time scale at 0, Time.deltaTime and the WaitForSeconds coroutines stop, but
            // LateUpdate still reads Space for the next level.
            Time.timeScale = 0;
        }

        if (col.CompareTag("Enemy"))
        {
            // The integer overload excludes 25, so each hit costs 15 to 24 health; starting from
            // 100, five to seven hits bring Health to 0.
            Health -= Random.Range(15, 25);
        }

    }

    
    
    public void Start()
    {
        Health = 100;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        NextLevel = false;
        ReloadScene = false;
        TimerPlay = false;
        SaimonGovoritNumber = 0;
        CanvasPlr = FindObjectOfType<LoadScene>();
        SearcFinish = false;
        LookInFinish.SetActive(false);
        Time.timeScale = 1;
        SpeedRun = 3;
        _rb = GetComponent<Rigidbody>();
        // Freezing the Y position and all rotation keeps movement flat; yaw is set directly each
        // frame in LateUpdate.
        _rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        
        PanelGameOver.SetActive(false);
        StartCoroutine(LoadGameCanvas(LoadSecCanvasPlayer));
        if (PlayerPrefs.GetInt("AudioFon") == 0)
        {
            AudioFon.SetActive(true);
        }
        else
        {
            AudioFon.SetActive(false);
        }
        
    }

    public void LateUpdate()
    {
        if (TimerPlay == true)
        {
            if (Health > 0)
            {
                Timer += Time.deltaTime;
            }
        }

        // Random.Range(1, 3) gives 1 or 2, and both command flags are cleared so the coming clip
        // can play.
        if (Timer >= 5 && Timer <= 6 && SaimonGovori==false)
        {
            if (Health > 0)
            {
                Audiosources.PlayOneShot(SaimonGovorit);
                SaimonGovoritNumber = Random.Range(1, 3);
                SaimonGovori = true;
                OtritatPlay = false;
                PolojitPlay = false;
            }
        }

        // A negative command ends the round, and OtritatPlay stays true until the next cue at 5
        // seconds.
        if (OtritatPlay == false)
        {
            if (Timer >= 8 && SaimonGovoritNumber == 1)
            {
                if (Health > 0)
                {
                    Audiosources.PlayOneShot(Otritatelnie[Random.Range(0, Otritatelnie.Length)]);
                    OtritatPlay = true;
                    SaimonGovori = false;
                    Timer = 0;
                }
            }
        }

        // These checks use the axis values stored on the previous frame, because the new values
        // are read below; any nonzero input while OtritatPlay is true sets Health to 0.
        if (horizontal > 0)
		{
			if (OtritatPlay == true)
			{
				Health = 0;
			}
		}
		if (vertical > 0)
		{
			if (OtritatPlay == true)
			{
				Health = 0;
			}
		}
		if (horizontal < 0)
		{
			if (OtritatPlay == true)
			{
				Health = 0;
			}
		}
		if (vertical < 0)
		{
			if (OtritatPlay == true)
			{
				Health = 0;
			}
		}
		
        if (PolojitPlay == false)
        {
            if (Timer >= 8 && SaimonGovoritNumber == 2)
            {
                if (Health > 0)
                {
                    Audiosources.PlayOneShot(Polojitelnie[Random.Range(0, Polojitelnie.Length)]);
                    PolojitPlay = true;
                    SaimonGovori = false;
                    Timer = 0;
                }
            }
        }

        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        if (SearcFinish == true)
        {
            LookInFinish.SetActive(true);
        } else if (SearcFinish == false)
        {
            LookInFinish.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Space) && NextLevel == true)
        {
            LoadNextLevel();
        }
        
        if (Input.GetKeyDown(KeyCode.Space) && ReloadScene == true)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
           
        // Copies only the camera's yaw and keeps the body's own pitch and roll.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, CmVCam.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

        Vector3 heading = CmVCam.forward;
        Vector3 right = CmVCam.right;

        // Combines axis input along the camera's forward and right directions; ClampMagnitude caps
        // diagonal movement, so SpeedRun 3 with both axes at 1 gives about 4.24, which is cut to
        // 3.
        Vector3 velocity = heading.normalized * vertical * SpeedRun + right.normalized * horizontal * SpeedRun;

        Vector3 clampedVelocity = Vector3.ClampMagnitude(velocity, SpeedRun);
        // Keeps the body's own vertical speed and drops the clamped y part, so a tilted camera
        // slows ground speed.
        _rb.velocity = new Vector3(clampedVelocity.x,_rb.velocity.y,clampedVelocity.z);
        
        _rb.angularVelocity = Vector3.zero;

        _rb.drag = 0.05f;

        // Runs every frame while Health is at or below 0, and setting ReloadScene lets Space
        // restart the scene.
        if (Health <= 0)
        {
            PanelGameOver.SetActive(true);
            ReloadScene = true;
        }
    }
    

    public void LookInFinishh()
    {
        // Shows LookInFinish for 30 seconds of scaled time through SearcFinish, which LateUpdate
        // mirrors each frame.
        StartCoroutine(LookInFinishTime(30));
    }

    public void LoadNextLevel()
    {
        // This local sceneIndex hides the field and reads the active build index at the time of
        // the call.
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(sceneIndex + 1);
        // Saves sceneIndex + 1 when the stored value is below it, so progress never goes down.
        if (PlayerPrefs.GetInt("LevelComplete") < sceneIndex + 1)
        {
            PlayerPrefs.SetInt("LevelComplete", sceneIndex + 1);
        }
    }

    /// панели--------------------

    public void PanelExitOpen()
    {
        PanelExit.SetActive(true);
    }

    public void PanelExitClose()
    {
        PanelExit.SetActive(false);
    }


    
    /// <summary>
    /// Hides the canvas for value seconds, plays SaimonGovorit, waits 2 seconds, plays Begi, then
    /// waits 2, 3 or 4 seconds (integer Random.Range) before starting the timer.
    /// </summary>
    private IEnumerator LoadGameCanvas(float value)
    {
        CanvasPlayer.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(value);
        CanvasPlayer.GetComponent<Canvas>().enabled = true;
        
		Audiosources.PlayOneShot(SaimonGovorit);
		yield return new WaitForSeconds(2f);
		Audiosources.PlayOneShot(Begi);
		yield return new WaitForSeconds(Random.Range(2,5));
		TimerPlay = true;
    }

    private IEnumerator LookInFinishTime(float value)
    {
        SearcFinish = true;
        yield return new WaitForSeconds(value);
        SearcFinish = false;
    }
	
}
