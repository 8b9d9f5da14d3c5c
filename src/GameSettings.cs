/*
 * Drives the settings panel: UI toggles and sliders feed public fields, and those fields are
 * pushed to audio sources, the camera, the news ticker and unit textures. The fields are stored in
 * PlayerPrefs under the key "settings" as one pipe-separated string. Handlers such as SetTutorial,
 * Set3D or MusicVolume react to single controls as they change. OKButtonPress runs ApplySettings,
 * which re-reads all three sliders and the 3D, ticker and NATO toggles, before SaveSettings, so
 * the saved string matches the UI. LoadSettings reads the string back by position, so it and
 * SaveSettings must keep the same field order.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour {

    public GameObject homeScreen;
    public GameObject splashScreen;
    public GameObject missionControl;
    public GameObject tutorialScreen;
    public GameObject onlineStatus;

    public Toggle tutorialToggle;
    public Slider musicSlider;
    public Slider soundsSlider;
    public Slider mapScrollSlider;
    public Toggle threeDToggle;
    public Toggle logisicsToggle;
    public Toggle tickerToggle;
    public Toggle difficultyEasy;
    public Toggle difficultyNormal;
    public Toggle difficultyHard;
    public Toggle difficultyLegendary;
    public Toggle natoUnitsToggle;

    public GameObject[] soundSources;

    public GameObject backdrop;
    public GameObject gameHelp;
    public GameObject alphaCanvas;
    public GameObject setGameInfo;
    public GameObject newsTicker;
    public float soundVolume;
    public float musicVolume;
    public float mapScrollSpeed;
    public int difficultSet = 1; // 0=easy, 1=normal, 2=hard, 3=legendary
    public bool tickerOn;
    public bool tutorialOn;
    public bool connectOn;
    public bool logisticsOn;
    public bool map2DOn;
    public bool natoOn;
    /// <summary>
    /// True while the panel is opened from a running game; it picks the layout in CheckBackdrop and
    /// the exit path in OKButtonPress, which clears it.
    /// </summary>
    public bool inGame;

    private int runningServer;
    private string serverResponse;
    private bool logonTest;

    /// <summary>
    /// Backdrop and alpha canvas are always set opposite to each other: backdrop on outside a game,
    /// alpha canvas on inside one.
    /// </summary>
    public void CheckBackdrop()
    {
        if (!inGame)
        {
            backdrop.SetActive(true);
            alphaCanvas.SetActive(false);
        }
        else
        {
            backdrop.SetActive(false);
            alphaCanvas.SetActive(true);
        }
    }

	/// <summary>
	/// Order matters: ApplySettings copies the current UI values into the fields before
	/// SaveSettings writes those fields out, and the panel is hidden before the next screen
	/// appears.
	/// </summary>
	public void OKButtonPress () {

        ApplySettings();
        SaveSettings();
        gameObject.SetActive(false);
        // Leaving settings from a game clears inGame, restores the out-of-game backdrop layout and
        // has the command bar redraw its buttons.
        if (inGame)
        {
            inGame = false;
            setGameInfo.SetActive(false);
            backdrop.SetActive(true);
            alphaCanvas.SetActive(false);
            missionControl.GetComponent<MissionControl>().setCommandBar.GetComponent<SetCommandBar>().DisplayButtons();
        }
        else
        {
            // Outside a game the panel returns to the home screen instead.
            homeScreen.SetActive(true);
        }
	}

    public void SetTutorial()
    {
        tutorialOn = tutorialToggle.isOn;
        tutorialScreen.GetComponent<SetTutorial>().tutorialOn = tutorialOn;
    }

    public void Set3D()
    {
        // The toggle means 3D, so the stored flag is its inverse: toggle on gives map2DOn false
        // and an 86 degree camera tilt, while toggle off gives a straight-down 90 degree view.
        map2DOn = !threeDToggle.isOn;
        if (map2DOn)
        {
            Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
        else
        {
            Camera.main.transform.rotation = Quaternion.Euler(86, 0, 0);
        }
    }

    public void SetLogistics()
    {
        logisticsOn = logisicsToggle.isOn;
    }

    public void SetNato()
    {
        natoOn = natoUnitsToggle.isOn;
        if (natoOn)
        {
            NatoOn();
        }
        else
        {
            NatoOff();
        }
    }

    public void NewsTicker()
    {
        // The ticker's visibility and tickerOn both come from the toggle, so the saved value
        // matches what is shown.
        newsTicker.SetActive(tickerToggle.isOn);
        tickerOn = tickerToggle.isOn;
    }

    /// <summary>
    /// Each difficulty handler only stores the index (0 to 3); the four difficulty toggles are
    /// brought in line later by ApplySettings or LoadSettings.
    /// </summary>
    public void AISettingEasy()
    {
        difficultSet = 0;
    }
    public void AISettingNormal()
    {
        difficultSet = 1;
    }

    public void AISettingHard()
    {
        difficultSet = 2;
    }

    public void AISettingsLegendary()
    {
        difficultSet = 3;
    }

    bool CheckUsername()
    {
        return true;
    }

    public void MusicVolume()
    {
        // normalizedValue maps the slider onto 0 to 1 whatever its min and max, which is the range
        // AudioSource.volume uses.
        musicVolume = musicSlider.normalizedValue;
        SetMusicVolume();
    }

    public void SoundVolume()
    {
        soundVolume = soundsSlider.normalizedValue;
        SetSoundVolume();
    }

    /// <summary>
    /// Sets every unit in UnitControl's list to its Infantry origTexture and every Supply-tagged
    /// object to its Supply origTexture; NatoOff uses unitPicture.texture and imageTexture instead.
    /// Each of these objects needs a Renderer plus the matching Infantry or Supply component.
    /// </summary>
    public void NatoOn()
    {
        foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().everyUnit)
        {
            unit.GetComponent<Renderer>().material.mainTexture = unit.GetComponent<Infantry>().origTexture;
        }
        GameObject[] supplies;
        // FindGameObjectsWithTag returns only active objects, so supplies that are inactive at
        // this moment keep their old texture.
        supplies = GameObject.FindGameObjectsWithTag("Supply");
        foreach (GameObject supply in supplies)
        {
            supply.GetComponent<Renderer>().material.mainTexture = supply.GetComponent<Supply>().origTexture;
        }
    }

    public void NatoOff()
    {
        foreach (GameObject unit in missionControl.GetComponent<MissionControl>().unitControl.GetComponent<UnitControl>().everyUnit)
        {
            unit.GetComponent<Renderer>().material.mainTexture = unit.GetComponent<Infantry>().unitPicture.texture;
        }

        GameObject[] supplies;
        supplies = GameObject.FindGameObjectsWithTag("Supply");
        foreach (GameObject supply in supplies)
        {
            supply.GetComponent<Renderer>().material.mainTexture = supply.GetComponent<Supply>().imageTexture;
        }
    }

    /// <summary>
    /// Writes three empty leading fields, then tutorial, music, sound, connect, difficulty,
    /// logistics, 2D map, ticker, NATO and scroll speed, with flags as yes or no. Example: tutorial
    /// on, music 0.5, sound 1, offline, normal, logistics off, 3D, ticker on, NATO off and scroll
    /// 0.3 give |||yes|0.5|1|no|1|no|no|yes|no|0.3, which splits into 13 parts.
    /// </summary>
    private void SaveSettings()
    {
        string saveString = "|||";
        if(tutorialOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString +="no|";
        }

        saveString += musicVolume + "|";
        saveString += soundVolume + "|";

        if (connectOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString += "no|";
        }
        
        saveString += difficultSet + "|";

        if (logisticsOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString += "no|";
        }

        if (map2DOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString += "no|";
        }

        if (tickerOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString += "no|";
        }

        if (natoOn)
        {
            saveString += "yes|";
        }
        else
        {
            saveString += "no|";
        }
        // Scroll speed comes last with no trailing separator, which keeps the split count at
        // exactly 13.
        saveString += mapScrollSpeed;

        PlayerPrefs.SetString("settings", saveString);
    }


    public void LoadSettings()
    {
        // With nothing saved yet, ApplySettings takes its values from the UI controls as they
        // currently stand.
        if (!PlayerPrefs.HasKey("settings"))
        {
            Debug.Log("No settings available");
            ApplySettings();
            return;
        }

        settingLine = PlayerPrefs.GetString("settings");
        userSetting = settingLine.Split('|');
        // Any count other than the 13 parts SaveSettings produces leaves every field and control
        // as it was.
        if (userSetting.Length != 13)
        {
            //problem with data
            return;
        }

        // Indices 0 to 2 are the empty leading fields, so data starts at 3; any flag text other
        // than exactly yes reads as false.
        if (userSetting[3] == "yes")
        {
            tutorialOn = true;
            tutorialScreen.GetComponent<SetTutorial>().tutorialOn = true;
            tutorialToggle.isOn = true;
        }
        else
        {
            tutorialOn = false;
            tutorialScreen.GetComponent<SetTutorial>().tutorialOn = false;
            tutorialToggle.isOn = false;
        }

        // float.Parse throws on text that is not a number, which ends the load partway, after the
        // fields before it have already been applied.
        musicVolume = float.Parse(userSetting[4]);
        musicSlider.normalizedValue = musicVolume;
        SetMusicVolume();

        soundVolume = float.Parse(userSetting[5]);
        soundsSlider.normalizedValue = soundVolume;
        SetSoundVolume();

        mapScrollSpeed = float.Parse(userSetting[12]);
        mapScrollSlider.normalizedValue = mapScrollSpeed;

        if (userSetting[6] == "yes")
        {
            connectOn = true;
        }
        else
        {
            connectOn = false;
        }

        difficultSet = int.Parse(userSetting[7]);
        // Only values 0 to 3 update the toggles; any other saved number stays in difficultSet
        // while the toggles keep their state.
        switch (difficultSet)
        {
            case 0:
                difficultyEasy.isOn = true;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = false;
                break;
            case 1:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = true;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = false;
                break;
            case 2:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = true;
                difficultyLegendary.isOn = false;
                break;
            case 3:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = true;
                break;
            default:
                break;
        }

        if (userSetting[8] == "yes")
        {
            logisticsOn = true;
            logisicsToggle.isOn = true;
        }
        else
        {
            logisticsOn = false;
            logisicsToggle.isOn = false;
        }

        // This flag is tested for no rather than yes, so any other text selects the 2D map, and
        // the 3D toggle is set to the inverse.
        if (userSetting[9] == "no")
        {
            map2DOn = false;
            threeDToggle.isOn = true;
        }
        else
        {
            map2DOn = true;
            threeDToggle.isOn = false;
        }

        if (userSetting[10] == "yes")
        {
            tickerOn = true;
            tickerToggle.isOn = true;
        }
        else
        {
            tickerOn = false;
            tickerToggle.isOn = false;
        }
        newsTicker.SetActive(tickerOn);

        // Only the flag and the toggle change here; the unit textures are swapped by NatoOn or
        // NatoOff.
        if (userSetting[11] == "yes")
        {
            natoOn = true;
            natoUnitsToggle.isOn = true;
        }
        else
        {
            natoOn = false;
            natoUnitsToggle.isOn = false;
        }
    }

    private string[] userSetting;
    private string settingLine;


    /// <summary>
    /// Copies the UI into the fields and applies audio, ticker and tutorial state. Difficulty goes
    /// the other way: difficultSet drives the four toggles so that exactly one shows as chosen.
    /// tutorialOn and logisticsOn are not re-read here and keep what their handlers last stored.
    /// </summary>
    private void ApplySettings()
    {
        tutorialScreen.GetComponent<SetTutorial>().tutorialOn = tutorialOn;

        musicVolume = musicSlider.normalizedValue;
        SetMusicVolume();

        soundVolume = soundsSlider.normalizedValue;
        SetSoundVolume();

        mapScrollSpeed = mapScrollSlider.normalizedValue;

        switch (difficultSet)
        {
            case 0:
                difficultyEasy.isOn = true;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = false;
                break;
            case 1:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = true;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = false;
                break;
            case 2:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = true;
                difficultyLegendary.isOn = false;
                break;
            case 3:
                difficultyEasy.isOn = false;
                difficultyNormal.isOn = false;
                difficultyHard.isOn = false;
                difficultyLegendary.isOn = true;
                break;
            default:
                break;
        }
        Debug.Log("difficultSet is " + difficultSet);
        map2DOn = !threeDToggle.isOn;

        tickerOn = tickerToggle.isOn;
        newsTicker.SetActive(tickerOn);

        natoOn = natoUnitsToggle.isOn;

    }

    private void SetMusicVolume()
    {
        // Music plays through the AudioSource on the mission control object.
        missionControl.GetComponent<AudioSource>().volume = musicVolume;
    }

    private void SetSoundVolume()
    {
        // Every entry in soundSources must carry an AudioSource, and each one gets the same
        // volume.
        foreach(GameObject soundSource in soundSources)
        {
            soundSource.GetComponent<AudioSource>().volume = soundVolume;
        }
    }
}
