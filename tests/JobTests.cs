/*
 * Drives the game end to end: each fact loads a scene with Host.Load, feeds text commands (click,
 * slide, key, axis, enter, touch, frames) through Run or Host.Main, and then reads back
 * PlayerPrefs, component state, the active scene and the lines the program printed. The HostTest
 * constructor clears saved settings, held axes and the captured console before every fact, so a
 * fact seeds any progress or settings it needs before loading. Frame counts are reckoned at 50
 * frames a second, the rate Until counts with.
 */
using System;
using System.IO;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each through the host's own scenes and frame loop.
/// </summary>
public class JobTests : HostTest
{
    [Fact]
    public void MenuStartFreesTheCursorAndRestoresOrSeedsTheSettings()
    {
        // The cursor is locked first so the test can see that loading Menu releases it; with no
        // saved settings the load seeds SpeedCam 0.181 and LevelComplete 1.
        Cursor.lockState = CursorLockMode.Locked;
        Host.Load("Menu");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0.181f, PlayerPrefs.GetFloat("SpeedCam"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelComplete"));
        Assert.True(Shown("PanelOnePlay"));

        // Saved values now differ from the seeds; reloading shows they are read back, not
        // reseeded: slider and label show 0.4, OnePlayGame 1 hides the first-play panel, and
        // AudioFon 1 swaps the music object for the off button.
        PlayerPrefs.SetFloat("SpeedCam", 0.4f);
        PlayerPrefs.SetInt("OnePlayGame", 1);
        PlayerPrefs.SetInt("AudioFon", 1);
        Host.Load("Menu");
        Assert.Equal(0.4f, Get<Slider>("SliderCam").value);
        Assert.Equal("0.4", Get<Text>("TextSpeedCam").text);
        Assert.False(Shown("PanelOnePlay"));
        Assert.False(Shown("AudioFon"));
        Assert.True(Shown("ButAudioFalse"));
    }

    [Fact]
    public void MenuSettingsAreSavedAndItsPanelsOpenAndClose()
    {
        Host.Load("Menu");
        // The slide saves SpeedCam at once; AudioFonFalse writes AudioFon 1, hiding both the music
        // object and the on button.
        Run("slide 0.5", "click Menu AudioFonFalse");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SpeedCam"));
        Assert.Equal(1, PlayerPrefs.GetInt("AudioFon"));
        Assert.False(Shown("AudioFon") || Shown("ButAudioTrue"));
        Run("click Menu AudioFonTrue");
        Assert.Equal(0, PlayerPrefs.GetInt("AudioFon"));
        Assert.True(Shown("AudioFon") && Shown("ButAudioTrue") && !Shown("ButAudioFalse"));

        Run("click Menu OpenPanelLevel");
        Assert.True(Shown("PanelLevel"));
        // The settings and privacy panels replace each other: opening the policy hides settings,
        // and opening settings hides the policy.
        Run("click Menu ClosePanelLevel", "click Menu OpenPanelSettingsPrivPol", "click Menu OpenPanelPrivPolisy");
        Assert.True(!Shown("PanelLevel") && Shown("PanelPrivacyPolicy") && !Shown("PanelSettings"));
        Run("click Menu OpenPanelSettings");
        Assert.True(!Shown("PanelPrivacyPolicy") && Shown("PanelSettings"));
        Run("click Menu ClosePanelSettingsPrivPol");
        Assert.False(Shown("PanelSettings"));

        // PanelOnePlayGame dismisses the first-play panel and records that, so a fresh Menu load
        // keeps it hidden until KakIgratiOpen opens it by hand.
        Run("click Menu PanelOnePlayGame");
        Host.Load("Menu");
        Assert.False(Shown("PanelOnePlay"));
        Run("click Menu KakIgratiOpen");
        Assert.True(Shown("PanelOnePlay"));

        // Host.Main reads commands line by line from standard input; the store button prints an
        // open line and the exit button a quit line.
        Console.SetIn(new StringReader("click Menu MyGameInGooglPlay\nclick Menu ExitInGame\nshow\n"));
        Host.Main();
        Assert.EndsWith("open  https://play.google.com/store/apps/dev?id=DEVELOPER_ID\nquit\n", output.ToString());
    }

    [Fact]
    public void LevelSelectOpensLevelsUpToTheSavedProgress()
    {
        // Progress 3 opens levels up to 3: Level2 and Level3 are interactable, Level4 and beyond
        // are not.
        PlayerPrefs.SetInt("LevelComplete", 3);
        Host.Load("Menu");
        Assert.True(Get<Button>("Level2").interactable && Get<Button>("Level3").interactable);
        Assert.False(Get<Button>("Level4").interactable || Get<Button>("Level12").interactable);

        // A click on a button that is not interactable is refused with a printed message and
        // starts no loading overlay.
        Run("click Menu OpenPanelLevel", "click Level4 LoadLevels");
        Assert.Contains("can't click Level4 LoadLevels", output.ToString());
        Assert.False(Shown("LoadPanel"));
        Run("click Level3 LoadLevels");
        Assert.True(Shown("LoadPanel"));
        Run("frames 4");
        Assert.Equal("Level3", Scene());
    }

    [Fact]
    public void LoadingOverlayContinuesGoesNextRestartsAndReturnsToTheMenu()
    {
        Host.Load("Level1");
        // LoadNEXTscene on Level1 raises progress to 2 and starts the overlay; three frames in,
        // the bar reads 0.6 and the label 60%, and the next frame finishes the load.
        Run("click LoadScene LoadNEXTscene", "frames 3");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelComplete"));
        Assert.True(Shown("LoadPanel"));
        Assert.Equal(0.6f, Get<Image>("LoadImage").fillAmount, 3);
        Assert.Equal("60%", Get<Text>("TextLoad").text);
        Run("frames 1");
        Assert.Equal("Level2", Scene());

        // Back in the menu the raised progress shows as an open Level2 button, and LastSaveLevel
        // returns to the level saved as complete, here Level2.
        Run("click LoadScene LoadScenMenu", "frames 4");
        Assert.Equal("Menu", Scene());
        Assert.True(Get<Button>("Level2").interactable);
        Run("click LoadScene LastSaveLevel", "frames 4");
        Assert.Equal("Level2", Scene());
        // ReloadScene loads Level2 again, so its scene line appears twice in a row, followed by
        // the lines for the two links.
        Run("click LoadScene ReloadScene", "frames 1", "click LoadScene OpenGooglePlayOtziv", "click LoadScene OpenPrivacyPolicy");
        Assert.EndsWith("scene Level2\nscene Level2\nopen https://play.google.com/store/apps/details?id=com.example.game\nopen https://studio.example/privacy-policy\n", output.ToString());
    }

    [Fact]
    public void EscapeReturnsToTheMenuByEitherScript()
    {
        // Both ESC and Player handle Escape; switching one off at a time shows each alone returns
        // to the menu.
        Host.Load("Level1");
        Host.Find("ESC").SetActive(false);
        Run("key Escape");
        Assert.Equal("Menu", Scene());

        Host.Load("Level1");
        Host.Find("Player").SetActive(false);
        Run("key Escape");
        Assert.Equal("Menu", Scene());
    }

    [Fact]
    public void PlayerStartsThenMovesAlongTheCameraYawNoFasterThanSpeedRun()
    {
        // With AudioFon 1 the music object stays hidden in the level, and the HUD canvas starts
        // off.
        PlayerPrefs.SetInt("AudioFon", 1);
        Host.Load("Level1");
        MovePlayer player = Get<MovePlayer>("Player");
        Assert.Equal(100, player.Health);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Shown("AudioFon") || Get<Canvas>("HUD").enabled);
        // The HUD appears after one second, and by three seconds the two opening sounds have
        // played.
        Run("frames 50");
        Assert.True(Get<Canvas>("HUD").enabled);
        Run("frames 100");
        Assert.Equal("scene Level1\nsound SaimonGovorit\nsound Begi\n", output.ToString());
        // The timer has not started after 150 frames but has after 210 more.
        Assert.False(player.TimerPlay);
        Run("frames 210");
        Assert.True(player.TimerPlay && player.Timer > 0);

        // With the camera yawed 90 degrees, forward input turns the player to yaw 90 and moves it
        // along +x at 3.
        Host.Find("Camera").transform.rotation = Quaternion.Euler(0, 90, 0);
        Run("axis Vertical 1", "frames 2");
        Assert.Equal(90, player.transform.rotation.eulerAngles.y, 3);
        Assert.Equal(3, player._rb.velocity.x, 3);
        // Adding right input gives a diagonal still capped at 3: right at yaw 90 is -z, so
        // velocity is about (2.12, 0, -2.12), 3 divided by the square root of 2 on each axis.
        Run("axis Horizontal 1", "frames 1");
        Assert.Equal(3, player._rb.velocity.magnitude, 3);
        Assert.True(player._rb.velocity.x > 2 && player._rb.velocity.z < -2);
    }

    [Fact]
    public void SimonSaysKillsOnlyWhoMovesUnderANegativeCommand()
    {
        Host.Load("Level1");
        MovePlayer player = Get<MovePlayer>("Player");
        // The first command round begins within 20 seconds, when Timer is between 5 and 6.
        Until(() => player.SaimonGovori, 20);
        Assert.InRange(player.Timer, 5, 6);
        // Set after the announcement, SaimonGovoritNumber fixes the kind of command that follows:
        // 2 gives a go command (Idi or Prygai), 1 further on a stop command (Stoi or Zamri).
        player.SaimonGovoritNumber = 2;
        Until(() => player.PolojitPlay, 3.1f);
        Assert.Matches("sound (Idi|Prygai)\n$", output.ToString());
        // Moving under a go command costs no health.
        Run("axis Vertical 1", "frames 10", "axis Vertical 0");
        Assert.Equal(100, player.Health);
        Assert.True(player.transform.position.z > 0);

        Until(() => player.SaimonGovori, 6);
        player.SaimonGovoritNumber = 1;
        Until(() => player.OtritatPlay, 3.1f);
        Assert.Matches("sound (Stoi|Zamri)\n$", output.ToString());
        // Standing still under a stop command is harmless, while two frames of sideways input drop
        // health to 0 and show the game-over panel.
        Run("frames 10");
        Assert.Equal(100, player.Health);
        Run("axis Horizontal -1", "frames 2");
        Assert.Equal(0, player.Health);
        Assert.True(Shown("PanelGameOver"));
        // Space on that panel reloads Level1 with full health, so its scene line is printed a
        // second time.
        Run("key Space");
        Assert.Equal(100, Get<MovePlayer>("Player").Health);
        Assert.Equal(2, output.ToString().Split("scene Level1").Length - 1);
    }

    [Fact]
    public void FinishFreezesTimeOnceAndSpaceGoesOnWhileEnemiesAndPanelsWork()
    {
        PlayerPrefs.SetInt("LevelComplete", 1);
        Host.Load("Level1");
        MovePlayer player = Get<MovePlayer>("Player");
        // One enemy contact takes between 15 and 24 health from 100.
        Run("enter Enemy");
        Assert.InRange(player.Health, 76, 85);
        Run("click Player PanelExitOpen");
        Assert.True(Shown("PanelExit"));
        // The hint opened by LookInFinishh stays up through 1499 frames and is gone two frames
        // later, about 30 seconds.
        Run("click Player PanelExitClose", "click Player LookInFinishh", "frames 1499");
        Assert.True(Shown("LookInFinish") && !Shown("PanelExit"));
        Run("frames 2");
        Assert.False(Shown("LookInFinish"));

        // The first Finish contact shows the finish panel, stops time and lowers the music to 0.2;
        // the second is refused, as the last output line shows.
        Run("enter Finish", "enter Finish");
        Assert.True(Shown("PanelFinish"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.2f, Get<AudioSource>("AudioFon").volume);
        Assert.EndsWith("no contact with Finish\n", output.ToString());
        // Space on the finish panel loads Level2, records progress 2 and sets time running again.
        Run("key Space");
        Assert.Equal("Level2", Scene());
        Assert.Equal(2, PlayerPrefs.GetInt("LevelComplete"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MouseLookTurnsByTheSavedCameraSpeed()
    {
        Host.Load("Level1");
        // With no saved speed, Mouse X 10 turns the camera 10 degrees in one frame; SpeedCam 2
        // doubles that to 20 and is copied into both POV axes' maximum speeds.
        Run("axis Mouse X 10", "frames 1");
        Assert.Equal(10, Host.Find("Camera").transform.rotation.eulerAngles.y, 3);

        PlayerPrefs.SetFloat("SpeedCam", 2);
        Host.Load("Level1");
        Run("frames 1");
        Assert.Equal(20, Host.Find("Camera").transform.rotation.eulerAngles.y, 3);
        Assert.Equal(2, Get<CinemachinePOV>("Camera").m_HorizontalAxis.m_MaxSpeed);
        Assert.Equal(2, Get<CinemachinePOV>("Camera").m_VerticalAxis.m_MaxSpeed);
        // Pitch reads as 0 to 360: Mouse Y 5 at speed 2 gives -10, shown as 350. Mouse Y 50 would
        // add -100, but 280, that is -80, shows pitch stops there, while yaw adds 20 to reach 40.
        Run("axis Mouse X 0", "axis Mouse Y 5", "frames 1");
        Assert.Equal(350, Host.Find("Camera").transform.rotation.eulerAngles.x, 3);
        Run("axis Mouse X 10", "axis Mouse Y 50", "frames 1");
        Assert.Equal(280, Host.Find("Camera").transform.rotation.eulerAngles.x, 3);
        Assert.Equal(40, Host.Find("Camera").transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void EnemyPatrolsAfterItsWaitChasesAndAttacksByDistance()
    {
        Host.Load("Level1");
        Enemy enemy = Get<Enemy>("Enemy");
        NavMeshAgent agent = Get<NavMeshAgent>("Enemy");
        Animator animator = Get<Animator>("Enemy");
        // Nothing is pathed on the first frame; setting the wait timer to its end value and
        // RandomPos to 1 sends the enemy sneaking at speed 0.5 towards Pos1.
        Run("frames 1");
        Assert.False(agent.hasPath);
        enemy.TimerStartWaitTime = enemy.RandomNumPoint;
        enemy.RandomPos = 1;
        Run("frames 1");
        Assert.Equal(0.5f, agent.speed);
        Assert.True(animator.bools["Sneaking"]);
        // 200 frames are enough to reach Pos1 and go idle there.
        Run("frames 200");
        Assert.True(animator.bools["Idle"] && !animator.bools["Sneaking"]);
        Assert.Equal(0, Vector3.Distance(enemy.transform.position, enemy.Pos1.transform.position), 3);

        // Placed at x 2, the enemy switches to running at speed 2; within 30 frames it turns off
        // its agent and strikes, stopping between 0.9 and 1 along x.
        enemy.transform.position = new Vector3(2, 0, 0);
        Run("frames 1");
        Assert.Equal(2, agent.speed);
        Assert.True(agent.enabled && animator.bools["Run"]);
        Run("frames 30");
        Assert.True(!agent.enabled && animator.bools["Udar"] && !animator.bools["Run"]);
        Assert.InRange(enemy.transform.position.x, 0.9f, 1);
        // The red capsule shows during the strike and is hidden again 117 frames later.
        Assert.True(Shown("CapsuleRed"));
        Run("frames 117");
        Assert.False(Shown("CapsuleRed"));
    }

    [Fact]
    public void JoysticksGiveInputAndShowTheirBackgroundByKind()
    {
        Host.Load("Joystick");
        // Horizontal 0 shows the drag lies straight above the centre and past its reach, so
        // Vertical clamps to 1 and the handle stops 100 units up.
        Run("touch FixedJoystick down 250 150", "touch FixedJoystick drag 150 450");
        Assert.Equal(0, Get<FixedJoystick>("FixedJoystick").Horizontal, 3);
        Assert.Equal(1, Get<FixedJoystick>("FixedJoystick").Vertical, 3);
        Assert.Equal(new Vector2(0, 100), Get<RectTransform>("FixedJoystickHandle").anchoredPosition);
        // Limited to the horizontal axis, Vertical stays exactly 0 and Horizontal reads 0.5;
        // releasing resets input.
        Get<FixedJoystick>("FixedJoystick").axisOptions = AxisOptions.Horizontal;
        Run("touch FixedJoystick drag 200 200");
        Assert.Equal(0.5f, Get<FixedJoystick>("FixedJoystick").Horizontal, 3);
        Assert.Equal(0, Get<FixedJoystick>("FixedJoystick").Vertical);
        Run("touch FixedJoystick up 0 0");
        Assert.Equal(0, Get<FixedJoystick>("FixedJoystick").Horizontal);

        // The floating background is hidden until pressed and is then placed under the touch, here
        // at (50, 50).
        Assert.False(Shown("FloatingJoystickBackground"));
        Run("touch FloatingJoystick down 500 200");
        Assert.True(Shown("FloatingJoystickBackground"));
        Assert.Equal(new Vector2(50, 50), Get<RectTransform>("FloatingJoystickBackground").anchoredPosition);
        Run("touch FloatingJoystick up 0 0");
        Assert.False(Shown("FloatingJoystickBackground"));

        // A 300-unit drag on the dynamic joystick pulls its background along to (200, 0), and
        // Horizontal reads 1.
        Run("touch DynamicJoystick down 750 150", "touch DynamicJoystick drag 1050 150");
        Assert.Equal(new Vector2(200, 0), Get<RectTransform>("DynamicJoystickBackground").anchoredPosition);
        Assert.Equal(1, Get<DynamicJoystick>("DynamicJoystick").Horizontal, 3);

        VariableJoystick variable = Get<VariableJoystick>("VariableJoystick");
        // The variable joystick starts fixed: its background stays shown at (0, 0) after release,
        // and ten frames of held input give the ball a z velocity of 2.
        Run("touch VariableJoystick down 1050 250", "frames 10", "touch VariableJoystick up 0 0");
        Assert.True(Shown("VariableJoystickBackground"));
        Assert.Equal(new Vector2(0, 0), variable.background.anchoredPosition);
        Assert.Equal(2, Get<Rigidbody>("Ball").velocity.z, 3);
        Assert.True(Host.Find("Ball").transform.position.z > 0);
        // Switched to Dynamic, it follows a 300-unit drag to (250, 0) and hides its background on
        // release.
        variable.joystickType = JoystickType.Dynamic;
        Run("touch VariableJoystick down 1100 150", "touch VariableJoystick drag 1400 150");
        Assert.Equal(new Vector2(250, 0), variable.background.anchoredPosition);
        Run("touch VariableJoystick up 0 0");
        Assert.False(Shown("VariableJoystickBackground"));
    }
}
