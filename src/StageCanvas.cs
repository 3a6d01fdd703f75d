/*
 * Runs the in-stage HUD and the start, boss, win, lose and result screens. Awake caches sliders,
 * texts and panels by name, and other code then pushes stage and player values into them through
 * the public update methods. Screen changes are chains of iTween value tweens whose onupdate and
 * oncomplete name methods on this same object; each callback starts the next tween or coroutine
 * until a result panel is filled and the save is written. Update toggles pause through
 * Time.timeScale and the Controller, and the button handlers save before giving a scene name to
 * the SceneSwitcher.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageCanvas : MonoBehaviour {

    /// <summary>
    /// Prefab cloned under textLayer for every floating number from showNumber; its root must carry
    /// a Text component.
    /// </summary>
    public GameObject damageNum;
    /// <summary>
    /// Child of lifeSlider, as is powerLevel, so hiding the life slider also hides the charge bar
    /// and the power level pips.
    /// </summary>
    Slider chargeSlider;
    Slider lifeSlider;
    Text lifeText;

    Slider skillSlider;
    GameObject skillReady;
	
    Slider bossLifeSlider;
    Text bossLifeText;

    Text coinNum;
    Text scoreNum;
    Text defeatNum;
    Text itemNum;

    Transform textLayer;
    
    RectTransform dirBoard;
    RectTransform dirBoardTop;
    /// <summary>
    /// Arrow placed and turned by updateLifeSliderPosition to follow the player's target direction.
    /// </summary>
    GameObject dirSign;

    Controller controller;

    GameObject pauseButton;
    GameObject resultPanel;
    GameObject pausePanel;
    GameObject quitDialog;
    GameObject powerLevel;

    RectTransform bossInfo;

    SceneSwitcher switcher;

    /// <summary>
    /// Filled from localization ids in Awake; the hint getters pick any index from 0 to Length - 1,
    /// since the int Random.Range excludes its upper bound, and an empty array makes them throw.
    /// </summary>
    string[] gameOverHints;
    string[] gameClearHints;

    /// <summary>
    /// Read fresh on each use, in canvas units; the win banner starts exactly one width off the
    /// left edge.
    /// </summary>
    public float canvasWidth { get { return gameObject.GetComponent<RectTransform>().rect.width; } }

    string getGameOverHint() { return gameOverHints[Random.Range(0, gameOverHints.Length)]; }

    string getGameClearHint() {
        return gameClearHints[Random.Range(0, gameClearHints.Length)];
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so SceneSwitcher, Controller, SkillSlider,
    /// SoulNum, ScoreNum and DefeatNum must be active when this runs; transform.Find also finds
    /// inactive children such as the panels.
    /// </summary>
    void Awake() {
        gameOverHints = LanguageManager.GetLocalizeArray(189);
        gameClearHints = LanguageManager.GetLocalizeArray(190);

        switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();

        textLayer = transform.Find("TextLayer");

        controller = GameObject.Find("Controller").GetComponent<Controller>();
        dirBoard = transform.Find("DirBoardL").gameObject.GetComponent<RectTransform>();
        dirBoardTop = dirBoard.Find("DirBoardLTop").gameObject.GetComponent<RectTransform>();

        lifeSlider = transform.Find("LifeSlider").GetComponent<Slider>();
        lifeText = transform.Find("LifeSlider").Find("Text").GetComponent<Text>();
        chargeSlider = lifeSlider.transform.Find("ChargeSlider").GetComponent<Slider>();

        bossLifeSlider = transform.Find("Boss").Find("BossLifeSlider").GetComponent<Slider>();
        bossLifeText = transform.Find("Boss").Find("BossLifeSlider").Find("Text").GetComponent<Text>();
        bossInfo = transform.Find("Boss").GetComponent<RectTransform>();

        skillSlider = GameObject.Find("SkillSlider").GetComponent<Slider>();
        skillReady = skillSlider.transform.Find("Ready").gameObject;

        coinNum = GameObject.Find("SoulNum").GetComponent<Text>();
        scoreNum = GameObject.Find("ScoreNum").GetComponent<Text>();
		defeatNum = GameObject.Find("DefeatNum").GetComponent<Text>();
		itemNum = transform.Find("Item").Find("ItemNum").GetComponent<Text>();

                dirSign = transform.Find("DirSign").gameObject;

        resultPanel = transform.Find("Result").Find("ResultPanel").gameObject;
        pausePanel = transform.Find("PausePanel").gameObject;

        pauseButton = transform.Find("PauseButton").gameObject;

        quitDialog = transform.Find("YesNoDialog").gameObject;

        powerLevel = lifeSlider.transform.Find("PowerLevel").gameObject;

		// Only non-Japanese environments overwrite the quit question; otherwise the dialog keeps
		// the text it already has.
		if (!Util.isJapaneseEnvironment()) {
			quitDialog.transform.Find("Text").GetComponent<Text>().text = "Do you want to go back to the start menu?";
		}
    }

    // Use this for initialization
    void Start() {
        string stageName;
        // Stage numbers are zero based, so stageNumber 0 and subStageNumber 2 read "1 - 3 Start".
        if (GameManager.Instance.data.tutorialTitle) stageName = "Tutorial start";
        else stageName = "" + (Stage.stageNumber + 1) + " - " + (Stage.subStageNumber + 1) + " Start";

        GameObject.Find("GameStartText").GetComponent<Text>().text = stageName;

        updateIcon();
        dirBoard.gameObject.SetActive(false);

        if (GameManager.Instance.data.tutorialTitle) pauseButton.SetActive(false);
    }

    void Update() {
        // The tutorial never pauses from input, and its pause button is hidden in Start.
        if (GameManager.Instance.data.tutorialTitle) return;

        Stage stage = GameManager.Instance.stage;
        if (stage.state == StageState.Battle || stage.state == StageState.BossBattle) {
            // Pause input counts only during Battle or BossBattle and is ignored while the quit
            // dialog is open, so the dialog cannot be left behind a paused or unpaused screen.
            if (!quitDialog.activeSelf && InputManagerExtension.PlayerActions.Pause.WasPressed) {
                togglePaused();
            }
        }
    }

    /// <summary>
    /// Child i is shown when i &lt;= powerlevel: 0 lights the first pip, 2 lights three, a negative
    /// value hides all and a value at or past childCount shows all.
    /// </summary>
    public void updatePowerLevel(int powerlevel) {
        Transform levels = powerLevel.transform;
        for (int i = 0; i < levels.childCount; ++i) {

            Transform tf = powerLevel.transform.GetChild(i);

            if (i <= powerlevel) tf.gameObject.SetActive(true);
            else tf.gameObject.SetActive(false);
        }
    }

    public void updateItemCount() {
        var stage = GameManager.Instance.stage;
        itemNum.text = "" + stage.itemCount + " / " + stage.itemMaxCount;
    }

    public void showPlayerLife(bool visible) {
        lifeSlider.gameObject.SetActive(visible);
    }

        /// <summary>
        /// Besides turning the direction arrow, this refreshes the life text and the charge bar
        /// each call.
        /// </summary>
        public void updateLifeSliderPosition() {
        Player player = GameManager.Instance.stage.player;

        Vector2 targetDir = player.getTargetDirection();
        RectTransform rt = dirSign.GetComponent<RectTransform>();
        Vector2 dir = Vector2.up;
        // Vector2.Angle gives an unsigned 0 to 180 degrees from up; it is negated when the target
        // points right because a positive Z rotation turns counterclockwise. For (1, 0) the dot is
        // positive, so deg is -90 and the arrow points right.
        float deg = (Vector2.Dot(targetDir, Vector2.right) > 0 ? -1 : 1) * Vector2.Angle(targetDir, dir);

        // A zero direction hides the arrow but its rotation and position are still written.
        dirSign.SetActive(targetDir != Vector2.zero);
        rt.localRotation = Quaternion.Euler(new Vector3(0, 0, deg));
        rt.anchoredPosition = 100 * targetDir;

        // Life is shown times ten and truncated: 3.45 of 5 reads "34 / 50".
        lifeText.text = "" + (int)(10 * player.getLife()) + " / " + (int)(10 * player.maxLife);
        chargeSlider.value = player.chargeValue();
    }

    public void updateBossLifeSliderPosition() {
        Enemy boss = GameManager.Instance.stage.boss;

        // The boss label follows the boss on screen, clamped by margins scaled with the
        // CanvasScaler factor; with factor 2 on a 1920 pixel screen x stays between 160 and 1760.
        Vector3 pos = Camera.main.WorldToScreenPoint(boss.transform.position);
        float scale = GetComponent<CanvasScaler>().scaleFactor;

        var leftMargin = 80 * scale;
        var rightMargin = 80 * scale;
        var bottomMargin = 50 * scale;
        var topMargin = 80 * scale;
        pos.x = Mathf.Clamp(pos.x, leftMargin, Screen.width - rightMargin);
        // Screen y rises upward, so this keeps the label at least topMargin above the bottom edge
        // and bottomMargin below the top edge.
        pos.y = Mathf.Clamp(pos.y, topMargin, Screen.height - bottomMargin);
        bossInfo.position = pos;

        bossLifeText.text = "" + (int)(10 * boss.getLife()) + " / " + (int)(10 * boss.maxLife);
    }

    public void showNumber(int num, Transform tr, Color color, bool sign=false) {
        // Each call gets its own coroutine and text object, so several numbers can animate at
        // once.
        StartCoroutine(updateNumberPos(num, tr, color, sign));
    }

    /// <summary>
    /// Three phases driven by battle time: 0.25 s rising from 20 pixels below while fading in, 0.4
    /// s holding, 0.25 s sinking back while fading out, then the object is destroyed.
    /// </summary>
    IEnumerator updateNumberPos(int num, Transform tr, Color color, bool sign) {
        Vector3 tpos = tr.position;

        var textObj = Instantiate(damageNum, textLayer);
        var text = textObj.GetComponent<Text>();
        // The "+" is added only when sign is set and num is not negative, so 5 reads "+5", 0 reads
        // "+0" and -3 keeps its own minus.
        text.text = (sign ? (num >= 0 ? "+" : string.Empty) : string.Empty) + num;

        float t = 0;
        while (t < 0.25f) {
            t += GameTime.Instance.battle.delta;
            // The text follows tr while it lives; once it is destroyed, Unity's null check on tr
            // is true and the label stays at the start position.
            Vector2 pos = Camera.main.WorldToScreenPoint(tr != null ? tr.position : tpos);
            textObj.transform.position = pos + new Vector2(0, 20 * Util.smoothStep(t / 0.25f) - 20);
            color.a = Util.smoothStep(t / 0.25f);
            text.color = color;
            yield return null;
        }
        // The last frame can overshoot 0.25 s, so alpha is set to exactly 1 before the hold.
        color.a = 1f;
        text.color = color;

        t = 0;
        while (t < 0.4f) {
            t += GameTime.Instance.battle.delta;
            Vector2 pos = Camera.main.WorldToScreenPoint(tr != null ? tr.position : tpos);
            textObj.transform.position = pos + new Vector2(0, 20 * Util.smoothStep(t / 0.25f) - 20);
            yield return null;
        }

        t = 0;
        while (t < 0.25f) {
            t += GameTime.Instance.battle.delta;
            Vector2 pos = Camera.main.WorldToScreenPoint(tr != null ? tr.position : tpos);
            textObj.transform.position = pos + new Vector2(0, 20 * (1 - Util.smoothStep(t / 0.25f)) - 20);
            color.a = 1f - Util.smoothStep(t / 0.25f);
            text.color = color;
            yield return null;
        }

        Destroy(textObj);

    }

    /// <summary>
    /// First half of the start banner: Start slides in from one canvas width left over 2 s, then
    /// startScrollInComplete slides it one width right after a 1 s pause. iTween sends onupdate and
    /// oncomplete by method name to this gameObject, so renaming startUpdate or
    /// startScrollInComplete breaks the chain silently.
    /// </summary>
    public void toStartState() {
        var rt = gameObject.GetComponent<RectTransform>();
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", -rt.rect.width,
            "to", 0,
            "time", 2f,
            "easeType", iTween.EaseType.easeOutQuad,
            "onupdate", "startUpdate",
            "oncomplete", "startScrollInComplete"
        ));

        transform.Find("Start").gameObject.SetActive(true);
    }

    void startScrollInComplete() {

        var rt = gameObject.GetComponent<RectTransform>();
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", rt.rect.width,
            "time", 2f,
            "easeType", iTween.EaseType.easeInQuad,
            "onupdate", "startUpdate",
            "delay", 1f
        ));

        StartCoroutine(startShout());
    }

    /// <summary>
    /// Three sounds start together; seDeath plays again after one second of scaled time.
    /// </summary>
    IEnumerator startShout() {
        GameManager.Instance.stage.playSe(GameSound.Instance.seStartButton);
        GameManager.Instance.stage.playSe(GameManager.Instance.stage.seDeath);
        GameManager.Instance.stage.playSe(GameManager.Instance.stage.seStartVoice);
        yield return new WaitForSeconds(1);
        GameManager.Instance.stage.playSe(GameManager.Instance.stage.seDeath);
    }

    void startUpdate(float x) {
        var start = transform.Find("Start").gameObject;
        start.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
    }

    public void toBattleState() {
        transform.Find("Battle").gameObject.SetActive(true);
    }

    public void toBossBattleState() {
        var boss = transform.Find("Boss").gameObject;
        // Without a Boss component on the boss, the name label keeps the text it already had.
        var bs = GameManager.Instance.stage.boss.GetComponent<Boss>();
        if (bs != null) boss.transform.Find("BossName").GetComponent<Text>().text = bs.bossName;

        var warning = transform.Find("BossWarning").gameObject;
        // The boss bar is reset to full before it appears, so the last boss's value never shows.
        bossLifeSlider.value = 1f;
        boss.SetActive(true);
        warning.SetActive(true);

        // Both tweens start now: the warning fades in over 1 s, stays full until the 3 s delay
        // ends, then fades out by 4 s.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 1d,
            "time", 1f,
            "easeType", iTween.EaseType.easeOutQuad,
            "onupdate", "bossWarningAlphaUpdate"
        ));

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1d,
            "to", 0,
            "time", 1f,
            "easeType", iTween.EaseType.easeInQuad,
            "onupdate", "bossWarningAlphaUpdate",
            "delay", 3f
        ));
    }

    /// <summary>
    /// The BossWarning backdrop reaches only half alpha while the text and lines go full.
    /// GameObject.Find needs these objects active, which is why toBossBattleState activates the
    /// warning before starting the tweens.
    /// </summary>
    public void bossWarningAlphaUpdate(float alpha) {
        Util.setImageAlpha(GameObject.Find("BossWarning"), alpha * 0.5f);
        Util.setImageAlpha(GameObject.Find("WarningText"), alpha);
        Util.setImageAlpha(GameObject.Find("WarningLineTop"), alpha);
        Util.setImageAlpha(GameObject.Find("WarningLineBottom"), alpha);
    }

    /// <summary>
    /// The last value passed to showOutOfBoundsWarning.
    /// </summary>
    bool outOfBoundsVisible;

    public void showOutOfBoundsWarning(bool visible) {
        outOfBoundsVisible = visible;
        var group = transform.Find("OutOfBoundsWarning").GetComponent<CanvasGroup>();
        if (visible) {
            group.gameObject.SetActive(true);
            // Tweens start from the group's current alpha, so a show during a fade out continues
            // from, say, 0.4 to 1 without a jump.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", group.alpha,
                "to", 1f,
                "time", 1f,
                "easeType", iTween.EaseType.easeOutQuad,
                "onupdate", "updateOutOfBoundsWarning"
            ));
        }
        else {
            // The object is deactivated only once the fade out finishes, and only if no show has
            // come since.
            iTween.ValueTo(gameObject, iTween.Hash(
                    "from", group.alpha,
                    "to", 0f,
                    "time", 1f,
                    "easeType", iTween.EaseType.easeInQuad,
                    "onupdate", "updateOutOfBoundsWarning",
                    "oncomplete", "deactivateOutOfBoundsWarning"
            ));
        }
    }

    public void updateOutOfBoundsWarning(float alpha) {
        var group = transform.Find("OutOfBoundsWarning").GetComponent<CanvasGroup>();
        group.alpha = alpha;
    }

    public void deactivateOutOfBoundsWarning() {
        if (!outOfBoundsVisible) transform.Find("OutOfBoundsWarning").gameObject.SetActive(false);
    }

    /// <summary>
    /// Win flow: the banner scrolls in over 1.5 s, winScrollInComplete plays the clear sound and
    /// starts winMove, winMove ends with a 1.5 s fade whose completion starts winMove2, and
    /// winMove2 calls stage.showResult(true) after 2.5 s.
    /// </summary>
    public void toWinState() {
        GameSound.Instance.stopBgm(0.5f);

        pauseButton.SetActive(false);
        lifeSlider.gameObject.SetActive(false);
        dirSign.SetActive(false);
        // The Win text, which winScroll moves, is put off screen before activation, so it never
        // shows one frame at its resting place.
        transform.Find("Win").Find("text").GetComponent<RectTransform>().anchoredPosition = new Vector2(-canvasWidth, 0);
        transform.Find("Win").gameObject.SetActive(true);
        transform.Find("Boss").gameObject.SetActive(false);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", -canvasWidth,
            "to", 0,
            "time", 1.5f,
            "easeType", iTween.EaseType.easeOutQuad,
            "onupdate", "winScroll",
            "oncomplete", "winScrollInComplete"
        ));
    }

    void winScroll(float x) {
        var text = transform.Find("Win").Find("text").GetComponent<RectTransform>();
        text.anchoredPosition = new Vector2(x, 0);
    }

    void winScrollInComplete() {
        GameManager.Instance.stage.playSe(GameManager.Instance.stage.seGameClear);
        StartCoroutine(winMove());
    }

    void winFadeOut(float a) {
        Util.setImageAlpha(transform.Find("Win").Find("text").gameObject, a);
    }

    void winScrollOutComplete() {
        StartCoroutine(winMove2());
    }

    IEnumerator winMove() {
        yield return new WaitForSeconds(1);

        var st = GameManager.Instance.stage;
        // The Controller is turned off before the player is sent right and stops firing, and this
        // method never turns it back on.
        controller.enabled = false;
        st.player.move(Vector2.right);
        st.player.endFire();

        // zoomTime counts down from 1, so the size moves linearly to 10: starting at 6, half way
        // gives 10 + (6 - 10) * 0.5 = 8. The break comes after the write, so the last frame sets
        // exactly 10.
        float zoomTime = 1;
        float zoomStart = Camera.main.orthographicSize;
        float zoomEnd = 10;
        while (true) {
            zoomTime -= GameTime.Instance.battle.delta;
            float t = Mathf.Clamp(zoomTime, 0, 1);
            Camera.main.orthographicSize = zoomEnd + (zoomStart - zoomEnd) * t;
            if (zoomTime <= 0) break;
            yield return null;
        }

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", 1.5f,
            "easeType", iTween.EaseType.easeInQuad,
            "onupdate", "winFadeOut",
            "oncomplete", "winScrollOutComplete"
        ));
    }

    IEnumerator winMove2() {
        var st = GameManager.Instance.stage;
        st.isLookingAtPlayer = false;
        st.playSe(st.seFlyAway);

        yield return new WaitForSeconds(2.5f);

        GameManager.Instance.stage.showResult(true);
    }

    /// <summary>
    /// Lose flow: the backdrop fades to half alpha over 1 s, the game over sound plays and the text
    /// fades in over 3 s, and after another 3.5 s stage.showResult(false) is called.
    /// </summary>
    public void toLoseState() {
        GameSound.Instance.stopBgm(0.5f);

        transform.Find("Boss").gameObject.SetActive(false);
        transform.Find("Lose").gameObject.SetActive(true);
        lifeSlider.gameObject.SetActive(false);
        dirSign.SetActive(false);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 0.5f,
            "time", 1f,
            "easeType", iTween.EaseType.easeOutQuad,
            "onupdate", "fadeInLoseBack",
            "oncomplete", "completeLoseBack"
        ));
    }

    /// <summary>
    /// Only alpha is replaced; the image keeps its RGB.
    /// </summary>
    void fadeInLoseBack(float a) {
        var image = transform.Find("Lose").Find("back").GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, a);
    }

    void completeLoseBack() {
        GameManager.Instance.stage.playSe(GameManager.Instance.stage.seGameOver);

        iTween.ValueTo(gameObject, iTween.Hash(
          "from", 0,
          "to", 1f,
          "time", 3f,
          "easeType", iTween.EaseType.easeOutQuad,
          "onupdate", "fadeInLoseText",
          "oncomplete", "completeLoseText"
        ));

    }

    void fadeInLoseText(float a) {
        var image = transform.Find("Lose").Find("text").GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, a);
    }

    void completeLoseText() {
        StartCoroutine(loseUpdate());
    }

    IEnumerator loseUpdate() {
        yield return new WaitForSeconds(3.5f);

        GameManager.Instance.stage.showResult(false);
    }

    public void updateLife() {
        Player player = GameManager.Instance.stage.player;
        // Ratio of current to maximum life for a slider in the 0 to 1 range.
        lifeSlider.value = player.getLife() / player.maxLife;
    }

    public void updateSkill() {
        Player player = GameManager.Instance.stage.player;
        // The float cast makes the division floating point: 3 of 4 gives 0.75 instead of 0. Ready
        // shows only when the gauge is full.
        float gage = (float)player.gage / player.gageMax;
        skillSlider.value = gage;
        skillReady.SetActive(gage >= 1);
    }

    public void updateCoin() {
        coinNum.text = "" + GameManager.Instance.stage.coin;
    }

    public void updateDefeat() {
        var stage = GameManager.Instance.stage;
        defeatNum.text = "" + stage.defeatCount + " / " + stage.bossDefeatCount;
    }

    public void updateScore() {
        scoreNum.text = "" + Stage.score;
    }

    public void updateBossLife() {
        Enemy boss = GameManager.Instance.stage.boss;
        // The guard lets updateAll run before any boss exists.
        if (boss != null) {
            bossLifeSlider.value = boss.getLife() / boss.maxLife;
        }
    }

    public void updateIcon() {
        // Runs from Start and on every unpause, and does nothing while the stage or player is
        // null.
        if (GameManager.Instance.stage != null) {
            Player player = GameManager.Instance.stage.player;
            if(player != null) {
                Util.setImageSprite(transform.Find("ShotIcon").GetComponent<Image>(), player.gun.icon);
                Util.setImageSprite(transform.Find("BulletIcon").GetComponent<Image>(), player.bullet.icon);
                Util.setImageSprite(transform.Find("SkillIcon").GetComponent<Image>(), player.skill.icon);
            }
        }
    }

    public void hideInfo() {
            transform.Find("Defeat").gameObject.SetActive(false);
            transform.Find("Soul").gameObject.SetActive(false);
            transform.Find("Score").gameObject.SetActive(false);
			transform.Find("Item").gameObject.SetActive(false);
            transform.Find("ShotIcon").gameObject.SetActive(false);
            transform.Find("BulletIcon").gameObject.SetActive(false);
            transform.Find("SkillIcon").gameObject.SetActive(false);

        dirSign.SetActive(false);
        skillSlider.gameObject.SetActive(false);
        lifeSlider.gameObject.SetActive(false);
    }

    public void hideBossInfo() {
        transform.Find("Boss").gameObject.SetActive(false);
    }

    /// <summary>
    /// The stage's coins are added to the saved soul total and reported to achievements before
    /// saving, so the total shown below already includes them. Each call adds them again.
    /// </summary>
    public void showResult(bool gameClear) {
        GameManager.Instance.data.souls += GameManager.Instance.stage.coin;
        AchievementController.UpdateProperty(EnumAchievePropertyType.SoulCount, GameManager.Instance.stage.coin);

        GameManager.Instance.data.save();

        StartCoroutine(updateResultPanelScale());

        GameSound.Instance.playBgm(GameSound.Instance.bgmResult);

        if (gameClear) GameManager.Instance.stage.playSe(GameManager.Instance.stage.seResultWin);
        else GameManager.Instance.stage.playSe(GameManager.Instance.stage.seResultLoss);

        var win_next = resultPanel.transform.Find("WinNextButton").gameObject;
        var win_continue = resultPanel.transform.Find("WinContinueButton").gameObject;
        var title = resultPanel.transform.Find("WinTitleButton").gameObject;
        var upgrade = resultPanel.transform.Find("UpgradeButton").gameObject;
        var hintText = resultPanel.transform.Find("HintBaroon/HintText").GetComponent<Text>();

        title.SetActive(true);

        // Only one of Next and Continue is active, and the keyboard navigation is linked through
        // the active one and the upgrade and title buttons.
        if (gameClear) {
            win_next.SetActive(true);
            win_continue.SetActive(false);
            Util.setHorizontalNavi(win_next.GetComponent<Button>(), upgrade.GetComponent<Button>());
            Util.setHorizontalNavi(title.GetComponent<Button>(), win_next.GetComponent<Button>());

            hintText.text = getGameClearHint();
        }
        else {
            win_next.SetActive(false);
            win_continue.SetActive(true);
            Util.setHorizontalNavi(win_continue.GetComponent<Button>(), upgrade.GetComponent<Button>());
            Util.setHorizontalNavi(title.GetComponent<Button>(), win_continue.GetComponent<Button>());

            hintText.text = getGameOverHint();
        }

        // The tutorial disables Next, and below it is also made non-interactable and left
        // unselected.
        if (GameManager.Instance.data.tutorialTitle) Util.setButtonEnabled(win_next, false);

        var ScoreNum = resultPanel.transform.Find("Score/ScoreNum").GetComponent<Text>();
        var SoulNum = resultPanel.transform.Find("Soul/SoulNum").GetComponent<Text>();

        var TotalSoulNum = resultPanel.transform.Find("TotalSoul/SoulNum").GetComponent<Text>();

        ScoreNum.text = "" + Stage.score;
        SoulNum.text = "" + GameManager.Instance.stage.coin;


        TotalSoulNum.text = "" + GameManager.Instance.data.souls;

        pauseButton.SetActive(false);
        resultPanel.transform.parent.gameObject.SetActive(true);

        // Focus goes to Next after a clear, or to Continue after a loss; a loss with
        // tutorialContinue set outside the title tutorial waits for the tutorial panel first.
        if (gameClear) {
            if (GameManager.Instance.data.tutorialTitle) win_next.GetComponent<Button>().interactable = false;
            else Util.selectGameObject(win_next);
        } else if (GameManager.Instance.data.tutorialContinue && !GameManager.Instance.data.tutorialTitle) StartCoroutine(continueTutorial(win_continue));
        else Util.selectGameObject(win_continue);
    }

    /// <summary>
    /// The dragon's one-time hint after a loss. Nothing is selected while it talks, so a Submit
    /// tap cannot press Retry behind it; the focus comes once the panel has turned itself off.
    /// </summary>
    IEnumerator continueTutorial(GameObject win_continue) {
        var panel = transform.Find("TutorialPanel").gameObject;
        panel.SetActive(true);
        panel.GetComponent<TutorialPanel>().startContinueTutorial();
        // WaitUntil polls each frame, so Continue gets focus only after the panel turns itself
        // off, and never if it stays on.
        yield return new WaitUntil(() => !panel.activeSelf);
        Util.selectGameObject(win_continue);
    }

    IEnumerator updateResultPanelScale() {
        // The result panel grows from 0.8 to 1 times its scale at the moment this starts; t is
        // added after the yield, so the first frame shows exactly 0.8.
        var s = resultPanel.GetComponent<RectTransform>().localScale;

        var beg = 0.8f;
        var end = 1f;
        var time = 0.5f;
        var t = 0f;

        // Runs on Time.deltaTime, which is scaled, so a timeScale of 0 would halt the scaling.
        // The line after the loop snaps it to the exact final scale.
        while (t < time) {
            var lerp = t / time;
            resultPanel.transform.localScale = s * (beg * (1f - lerp) + end * lerp);
            yield return null;
            t += Time.deltaTime;
        }

        resultPanel.transform.localScale = s * end;
    }

    /*  キャンバス上のボタン実装 */
    public void toNextStage() {
        // With maxSubStage 3, sub-stages 0 and 1 load the next sub-stage and sub-stage 2 goes to
        // the boss story. Higher values go to the story scene, which leads to stage select. Scene
        // names wrap with stageNumber % (lastStageNumber + 1); with lastStageNumber 4, stage 2
        // loads "story_boss2".
        GameSound.Instance.playButton();

        GameManager.Instance.data.save();

        if (Stage.subStageNumber < Stage.maxSubStage - 1) switcher.goToStage(Stage.stageNumber, Stage.subStageNumber + 1);
        else if (Stage.subStageNumber == Stage.maxSubStage - 1) {
            StoryData.nextScene = StoryData.NextScene.Boss;
            StoryData.stageNumber = Stage.stageNumber;
            switcher.goTo("story_boss" +  Stage.stageNumber % (Stage.lastStageNumber + 1), false);
        } else {
            StoryData.nextScene = StoryData.NextScene.StageSelect;
            switcher.goTo("story" + Stage.stageNumber % (Stage.lastStageNumber + 1), false);
        }
    }

    public void retryStage() {
        GameSound.Instance.playButton();

        // The score is reset before saving, so the retry starts from zero.
        Stage.resetScore();
        GameManager.Instance.data.save();
        switcher.goToStage(Stage.stageNumber, Stage.subStageNumber);
    }

    public void toTitle() {
        GameSound.Instance.playButton();

        GameManager.Instance.data.save();
        switcher.goTo("title", false);
    }

    public void toStageSelect() {
        GameSound.Instance.playButton();

        GameManager.Instance.data.save();
        switcher.goTo("stageSelect", false);
    }

    public void showMovie() {
    }

    /// <summary>
    /// Refreshes every HUD value in one call; updateBossLife skips itself while no boss exists.
    /// </summary>
    public void updateAll() {
        updateLife();
        updateSkill();
        updateCoin();
        updateDefeat();
        updateScore();
		updateItemCount();
        updateBossLife();
    }

    bool paused;

    /// <summary>
    /// timeScale 0 also freezes WaitForSeconds coroutines and the result panel scaling. Unpausing
    /// always restores 1, turns the Controller back on and refreshes the weapon icons.
    /// </summary>
    public void togglePaused() {
        GameSound.Instance.playButton();

        paused = !paused;
        if (paused) {
            Time.timeScale = 0;
            controller.enabled = false;
            pausePanel.SetActive(true);
            Util.selectGameObject("ShowShot");
        } else {
            Time.timeScale = 1;
            updateIcon();
            controller.enabled = true;
            pausePanel.SetActive(false);
            Util.deselectGameObject();
        }
    }

    /// <summary>
    /// Selection held while the quit dialog is open; closing restores it, and opening selects No so
    /// a stray Submit does not quit.
    /// </summary>
    GameObject selectPrev;
    public void showYesNoDialog(bool visible) {
        GameSound.Instance.playButton();
        quitDialog.SetActive(visible);

        if (visible) {
            selectPrev = EventSystem.current.currentSelectedGameObject;
            Util.selectGameObject(quitDialog.transform.Find("No").gameObject);
        } else {
            Util.selectGameObject(selectPrev);
        }
    }

    public void showUpgradePanel() {
        // The panel receives the result BGM at volume 1 before it is shown and its first item is
        // selected.
        var panel = transform.Find("Result").Find("WinUpgradePanel").gameObject.GetComponent<UpgradePanel>();
        panel.prevBgm = GameSound.Instance.bgmResult;
        panel.prevBgmVolume = 1;
        panel.showPanel();
        panel.selectFirst();
    }
}
