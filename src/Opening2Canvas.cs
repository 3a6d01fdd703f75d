/*
 * Runs the scripted opening story: Start launches one coroutine that fades the title image and
 * character in, then shows each localized line and waits for a tap before the next. Update turns
 * the Submit button into a tap and keeps the caret blinking. The shared tapped flag links them,
 * and waitTap clears it before each wait. After the last line the overlay fades back to opaque and
 * toTitle resets the run data and loads the stage select scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Opening2Canvas : MonoBehaviour {

    private string[] texts;
    private string[] textsEng;
    public float textWait;
    private Image overlay;
    private Image chara;

    private Image frame;
    private Image text0;
    private Image carret;
    private Text text;


    private bool tapped;

    void Awake()
    {
        this.overlay = transform.Find("overlay").GetComponent<Image>();
        this.chara = transform.Find("chara").GetComponent<Image>();
        this.frame = transform.Find("frame").GetComponent<Image>();
        this.text0 = transform.Find("text0").GetComponent<Image>();
        this.text = frame.transform.Find("text").GetComponent<Text>();
        this.carret = frame.transform.Find("carret").GetComponent<Image>();

        this.tapped = false;

        textsEng = new string[] {
            "I am a dragon's shrine maiden.",
            "A peaceful long time is over.",
            "An evil dragon is approaching.",
            "To protect sacred places, you need your strength.",
            "And I can give you more power.",
            "But to do that, you need the soul of the dragon.",
            "Please collect the soul of the dragon.",
            "I can give you great power.",
            "With that power, you can beat the evil dragon.",
            "You can regain peace.",
            "You are a sacred dragon warrior.",
            "Please go.",
            "The battle has begun."
        };

        // Only this localized array is shown by the coroutine.
        texts = LanguageManager.GetLocalizeArray(192);
    }

    void Start()
    {
        GameSound.Instance.playBgm(GameSound.Instance.bgmTitle);
        StartCoroutine(this.endOpeningCallback());
    }

    void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            this.tapScreen();
        }
        // Caret alpha runs from 0 to 1 and back about every 0.63 seconds (2π/10).
        Util.setImageAlpha(this.carret, (Mathf.Cos(10f * Time.time) + 1f) * 0.5f);
    }

    private WaitUntil waitTap()
    {
        // Clearing the flag first means a tap made while a fade or a text stream was still running
        // cannot skip the next wait.
        this.tapped = false;
        return new WaitUntil(() => this.tapped);
    }
    private IEnumerator endOpeningCallback()
    {
        // Steps run strictly in order, each waiting for the previous fade: one second of black,
        // overlay out, title in, tap, title out, character in, frame to half alpha, then the
        // lines.
        yield return new WaitForSeconds(1f);

        yield return Util.changeImageAlphaCr(this.overlay, 0f, 2f);
        
        yield return Util.changeImageAlphaCr(this.text0, 1f, 2f);
        this.carret.gameObject.SetActive(true);
        yield return this.waitTap();
        this.carret.gameObject.SetActive(false);
        yield return Util.changeImageAlphaCr(this.text0, 0f, 2f);
        yield return Util.changeImageAlphaCr(this.chara, 1f, 2f);
        yield return Util.changeImageAlphaCr(this.frame, 0.5f, 2f);
        // The text alpha is set once here, so it stays visible for every line.
        Util.setTextAlpha(this.text.gameObject, 1f);
        foreach (var t in texts)
        {
            yield return Util.changeTextStreamCr(this.text, t, 0.01f);
            this.carret.gameObject.SetActive(true);
            yield return this.waitTap();
            this.carret.gameObject.SetActive(false);
        }

        // Fading the overlay back to opaque hides the scene before it is switched.
        yield return Util.changeImageAlphaCr(this.overlay, 1f, 2f);
        this.toTitle();
    }

    public void toTitle()
    {
        // Run bullets, power and child are reset and the medal count is zeroed before stage select
        // loads.
        DataManager.GameData.resetRunBullet();
        DataManager.GameData.resetRunPower();
        DataManager.GameData.resetChild();
        StageSelectPanel.clearMedal = 0;
        SceneManager.LoadScene("stageSelect");
    }

    public void tapScreen()
    {
        this.tapped = true;
    }

}
