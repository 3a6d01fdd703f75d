/*
 * Drives the settings panel: screen mode buttons, music and sound sliders, and three language
 * toggles, all writing to the shared game data. While the panel is enabled, focus moves to the
 * fullscreen button; on disable it goes back to the object that was selected before.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour {

    [SerializeField]
    private Button fullScreenButton;

    [SerializeField]
    private Button windowsScreenButton;

    [SerializeField]
    private Slider musicSlider;

    [SerializeField]
    private Slider soundSlider;

    [SerializeField]
    private Toggle chineseTraditionalToggle;

    [SerializeField]
    private Toggle englishToggle;

    [SerializeField]
    private Toggle russianToggle;

    private GameObject oldSelectedGameObject;

    void OnEnable()
    {
        this.oldSelectedGameObject = Util.getSelectedGameObject();
        Util.selectGameObject(this.fullScreenButton.gameObject);
    }

    void OnDisable()
    {
        Util.selectGameObject(this.oldSelectedGameObject);
    }

    void Start()
    {
        this.fullScreenButton.onClick.AddListener(() =>
        {
            Screen.fullScreen = true;
        });
        this.windowsScreenButton.onClick.AddListener(() =>
        {
            Screen.fullScreen = false;
        });
        // The game data is fetched once and held by every listener.
        GameData gamedata = GameManager.Instance.data;
        // Slider values go straight to the game data on each change.
        this.musicSlider.onValueChanged.AddListener(value =>
        {
            gamedata.SetMusicVolume(value);
        });
        this.soundSlider.onValueChanged.AddListener(value =>
        {
            gamedata.SetSoundVolume(value);
        });

        // The initial toggle is set before the listeners are added, so it does not write the
        // language back. Any other saved language leaves all three toggles as they were.
        switch (gamedata.currentLanguage)
        {
            case SystemLanguage.ChineseTraditional:
                this.chineseTraditionalToggle.isOn = true;
                break;
            case SystemLanguage.English:
                this.englishToggle.isOn = true;
                break;
            case SystemLanguage.Russian:
                this.russianToggle.isOn = true;
                break;
        }
        this.chineseTraditionalToggle.onValueChanged.AddListener(value =>
        {
            // Only the toggle turning on acts, so the event from the toggle being switched off is
            // ignored.
            if (value)
            {
                gamedata.currentLanguage = SystemLanguage.ChineseTraditional;
                // The saved setting and LanguageManager's current language are updated together.
                LanguageManager.CurrentLanguage = gamedata.currentLanguage;
            }
        });
        this.englishToggle.onValueChanged.AddListener(value =>
        {
            if (value)
            {
                gamedata.currentLanguage = SystemLanguage.English;
                LanguageManager.CurrentLanguage = gamedata.currentLanguage;
                Debug.Log(LanguageManager.CurrentLanguage);
            }
        });
        this.russianToggle.onValueChanged.AddListener(value =>
        {
            if (value)
            {
                gamedata.currentLanguage = SystemLanguage.Russian;
                LanguageManager.CurrentLanguage = gamedata.currentLanguage;
            }
        });
    }
}
