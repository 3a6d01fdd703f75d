/*
 * Fades a full-screen image to switch scenes. goTo picks a random loading image, fades it in and
 * then loads the scene. In the new scene, Start shows the same image and fades it out. The static
 * fields carry the image index and the loading flag across the load. A plain switch uses a black
 * screen, a loading switch the white-tinted image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour {

    /// <summary>
    /// These fields are static so the next scene's instance can read them in Start.
    /// </summary>
    private static bool showLoadingImage = false;
    private Image image;
    static int loadingImageIndex = 0;

    #region Unity Event Function
    void Awake()
    {
        this.image = GetComponent<Image>();
    }
    void Start()
    {
        this.setImageTexture(loadingImageIndex);
        // Start keeps the image's current alpha, so the new scene can begin covered and then fade
        // out.
        this.setImageColor(showLoadingImage);
        StartCoroutine(this.fadeIn());
    }
    #endregion

    #region Public Function
    public void goTo(string sceneName, bool showLoading = false)
    {
        showLoadingImage = showLoading;
        // The chosen index is stored in the static field by setImageTexture, so the next scene
        // shows the same picture.
        this.setImageTexture(GameManager.Instance.randomLoadingImageIndex());
        this.setImageColor(showLoadingImage);

        GameObject focusfix = GameObject.Find("FocusFix");
        if (focusfix != null)
        {
            focusfix.GetComponent<FocusFix>().setEnabled(false);
        }
        // Focus handling is turned off and the selection is cleared, so input during the fade
        // cannot act on the old scene.
        Util.deselectGameObject();

        StartCoroutine(goToCr(sceneName));
    }

    public void goToStage(int stageIndex,int subStage)
    {
        Stage.stageNumber = stageIndex;
        Stage.subStageNumber = subStage;
        // While the tutorial flag is set, every stage goes to the tutorial scene, but the stage
        // numbers are still stored.
        if (GameManager.Instance.data.tutorialTitle)
        {
            goTo("stageTutorial", true);
        }else
        {
                goTo(GetStageSceneName(stageIndex), true);
        }
    }
    public string GetStageSceneName(int stageIndex)
    {
        string[] stageName = new string[]{
            "stageSea",
            "stageGrass",
            "stageDesert",
            "stageMine",
            "stageBlueMine",
            "stageSnow",
            "stageHell"
        };
        // The index wraps: 8 % 7 = 1 gives stageGrass. A negative index gives a negative remainder
        // and the array lookup throws.
        return stageName[stageIndex % stageName.Length];
    }
    #endregion

    #region Private Function
    private IEnumerator fadeIn()
    {
        if (showLoadingImage)
        {
            // When the loading image is shown, it stays fully visible for another half second
            // before fading out.
            yield return new WaitForSeconds(0.5f);
        }
        yield return this.fadeCr(0.8f, 0f);
    }
    private IEnumerator goToCr(string sceneName)
    {
        yield return fadeCr(0.8f, 1f);

        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Fades alpha linearly from its current value to a1. Starting at 0 toward 1 over 0.8 s, at t =
    /// 0.4 the alpha is 0.5. It uses unscaled time, so it still runs when timeScale is 0.
    /// </summary>
    private IEnumerator fadeCr(float time, float a1)
    {
        float a0 = this.image.color.a;
        float t = 0f;
        while (t < time)
        {
            float s = t / time;
            float a = (1f - s) * a0 + s * a1;
            Util.setImageAlpha(this.image, a);

            yield return null;
            t += Time.unscaledDeltaTime;
        }
        // The final set lands exactly on a1, whatever the last frame's step was.
        Util.setImageAlpha(this.image, a1);
    }

    private void setImageTexture(int index)
    {
        loadingImageIndex = index;
        Texture2D tex = GameManager.Instance.loadingImages[index];

        // A texture named base name, underscore and current language is used when Resources has
        // one; otherwise the base texture is used.
        Texture2D localized = Resources.Load<Texture2D>(tex.name + "_"+ LanguageManager.CurrentLanguage);
        if (localized != null)
        {
            tex = localized;
        }
        Util.setImageSprite(this.image, tex);
    }

    private void setImageColor(bool showLoading = false)
    {
        // Only the RGB is swapped; the alpha is kept so a running fade is not disturbed.
        Color color = showLoading ? Color.white : Color.black;
        color.a = this.image.color.a;
        this.image.color = color;
    }
    #endregion
}
