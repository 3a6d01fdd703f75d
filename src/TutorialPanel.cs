/*
 * Runs scripted tutorial sequences as coroutines, each paced by player taps. Each public start
 * method launches one sequence. A sequence freezes game time, dims the screen, shows a speech
 * balloon with localized lines and can point a pulsing arrow at parts of the screen. Update turns
 * a Submit press or a left mouse click into a tap through onClickBlocker, with a short cooldown,
 * and the coroutines poll the shared tapped flag through waitTap. The battle sequence also spawns
 * a ring of enemies and gates player input through the stage's flags. It then waits for the stage
 * result and runs the status sequence inline before switching to the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake looks up children named black, blocker, arrow and dragon by name, and finds the balloon
/// text under dragon at baroon/text, so those objects must exist under this transform.
/// </summary>
public class TutorialPanel : MonoBehaviour {
    private GameObject black;
    private GameObject blocker;
    private RectTransform dragon;
    private Text dragonText;
    /// <summary>
    /// Update pulses its scale as 1 + 0.1 × (1 + cos(20 × unscaledTime)), which swings between 1.0
    /// and 1.2 about every 0.31 s. Because it uses unscaled time, it keeps moving while timeScale
    /// is 0.
    /// </summary>
    private RectTransform arrow;
    /// <summary>
    /// onClickBlocker sets it to true, and waitTap clears it before each wait, so a tap made before
    /// a wait begins does not satisfy that wait.
    /// </summary>
    private bool tapped;
    private InputModuleActionAdapter inputAdapter;

    /// <summary>
    /// Counts down in unscaled seconds each frame. A press is accepted only once it reaches zero,
    /// after which it resets to buttonInterval. For example, two presses 0.1 s apart yield one tap.
    /// </summary>
    private float buttonWait;
    private float buttonInterval = 0.2f;

    private void Awake() {
        black = transform.Find("black").gameObject;
        blocker = transform.Find("blocker").gameObject;
        arrow = transform.Find("arrow").GetComponent<RectTransform>();
        dragon = transform.Find("dragon").GetComponent<RectTransform>();
        dragonText = dragon.Find("baroon").Find("text").GetComponent<Text>();
        // Both start hidden; each sequence decides when to show them.
        arrow.gameObject.SetActive(false);
        dragon.gameObject.SetActive(false);
        tapped = false;
    }

    // Start is called before the first frame update
    void Start() {
        // Update reads this every frame without a null check, so the scene must contain an
        // InputModuleActionAdapter.
        inputAdapter = FindObjectOfType<InputModuleActionAdapter>();
    }

    public void startTitleTutorial() {
        StartCoroutine(titleTutorial());
    }

    public void startBattleTutorial() {
        StartCoroutine(battleTutorial());
    }

    /// <summary>
    /// Passes alone = true so the status sequence restores time and hides the dragon itself when it
    /// ends.
    /// </summary>
    public void startStatusTutorial() {
        StartCoroutine(statusTutorial(true));
    }

    public void startContinueTutorial() {
        StartCoroutine(continueTutorial());
    }

    /// <summary>
    /// Pausing sets the dim overlay to alpha 0.3 and leaves dragon and arrow visibility to the
    /// caller. Unpausing clears the dim and also hides both, so a sequence that talks again after
    /// resuming must call showDragon(true) again.
    /// </summary>
    private void setPause(bool paused) {
        if (paused) {
            Time.timeScale = 0f;
            setBlackAlpha(0.3f);
        } else {
            Time.timeScale = 1f;
            setBlackAlpha(0f);
            showDragon(false);
            showArrow(false);
        }
    }

    /// <summary>
    /// WaitUntil is checked once per frame whatever timeScale is, so these waits still end while
    /// the game is paused.
    /// </summary>
    private WaitUntil waitTap() {
        tapped = false;
        return new WaitUntil(() => tapped);
    }

    private IEnumerator titleTutorial() {
        setPause(true);
        setDragonPosition(0f, 120f);
        showDragon(true);
        setDragonText(LanguageManager.GetLocalize(197));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(198));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(199));
        yield return waitTap();
        GameManager.Instance.loadStage(0, 0);
    }

    private IEnumerator battleTutorial() {
        setPause(true);
        setDragonPosition(0f, -330f);
        setArrowPosition(-755f, -300f);
        showDragon(true);
        setDragonText(LanguageManager.GetLocalize(200));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(201));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(202));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(203));
        yield return waitTap();
        setArrowPosition(755f, -300f);
        setDragonText(LanguageManager.GetLocalize(204));
        yield return waitTap();
        setPause(false);

        // WaitForSeconds counts scaled time, so it runs only after the unpause above; the player
        // gets 15 s of normal play.
        yield return new WaitForSeconds(15f);

        var stage = GameManager.Instance.stage;
        // Disables both movement and tapping so the player holds still while the enemy ring is
        // placed.
        stage.enabledStick = false;
        stage.enabledTap = false;

        // Faces the player up and clears its force and velocity, so the ring forms around a
        // stationary player.
        stage.player.look(Vector2.up);
        stage.player.resetForce();
        stage.player.setVelocity(0f);

        var enemiesObj = GameObject.Find("TutorialEnemies");
        var enemyObj = enemiesObj.transform.Find("enemy").gameObject;
        enemyObj.SetActive(true);
        var enemies = new List<Enemy>();

        var enemyCount = 25;
        var radius = 60f;
        // Places enemyCount enemies evenly on a circle of the given radius around the player. With
        // 25 enemies the angle step is 2π/25 ≈ 0.251 rad (14.4°); i = 0 sits at +60 on x from the
        // player, and i = 6 sits at about 86.4°, almost straight above.
        for (var i = 0; i < enemyCount; i++) {
            float angle = 2 * Mathf.PI * i / enemyCount;
            var pos = (Vector2) stage.player.transform.position + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            // The scene's template enemy becomes the first ring member; the other 24 are clones
            // parented under TutorialEnemies.
            var enemy = i == 0 ? enemyObj : Instantiate(enemyObj, enemiesObj.transform);
            enemy.transform.position = pos;
            enemies.Add(enemy.GetComponent<Enemy>());
        }

        yield return new WaitForSeconds(2f);

        setPause(true);
        showDragon(true);
        setDragonText(LanguageManager.GetLocalize(205));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(206));
        yield return waitTap();
        setDragonPosition(0f, 270f);
        setDragonText(LanguageManager.GetLocalize(207));
        // Sets an absolute z rotation rather than adding to the current one; 180 flips the arrow
        // and a later call with 0 restores it.
        rotateArrow(180f);
        setArrowPosition(108f, -400f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(208));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(209));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(210));
        yield return waitTap();
        showArrow(false);
        setDragonText(LanguageManager.GetLocalize(211));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(212));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(213));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(214));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(215));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(216));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(217));
        yield return waitTap();
        rotateArrow(0f);
        setDragonText(LanguageManager.GetLocalize(218));
        setArrowPosition(0f, -150f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(219));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(220));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(221));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(222));
        yield return waitTap();
        setDragonPosition(0f, -330f);
        setDragonText(LanguageManager.GetLocalize(223));
        setArrowPosition(517f, 407f);
        showDragon(true);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(224));
        yield return waitTap();
        showArrow(false);
        setDragonText(LanguageManager.GetLocalize(225));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(226));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(227));
        yield return waitTap();
        setPause(false);

        // Tapping comes back here while the stick stays off until after the next round of hints.
        stage.enabledTap = true;
        // True only when every spawned enemy reports a life of 0 or less; WaitUntil below
        // evaluates it each frame.
        System.Func<bool> checkEnemyDestroyed = delegate {
            foreach (var enemy in enemies) {
                if (enemy.getLife() > 0) return false;
            }
            return true;
        };
        yield return new WaitUntil(checkEnemyDestroyed);

        stage.player.look(Vector2.right);
        yield return new WaitForSeconds(4f);

        setPause(true);
        setDragonText(LanguageManager.GetLocalize(228));
        showDragon(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(229));
        setArrowPosition(400f, -110f);
        showArrow(true);
        showDragon(true);
        yield return waitTap();
        showArrow(false);
        setDragonText(LanguageManager.GetLocalize(230));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(231));
        yield return waitTap();

        setPause(false);
        stage.enabledStick = true;
        // This waits until the stage reaches its Result state. Movement is given back first so
        // the player can finish the fight.
        yield return new WaitUntil(() => stage.state == StageState.Result);

        // Counted in scaled time, since the game was unpaused before the wait for the result.
        yield return new WaitForSeconds(1f);
        setPause(true);
        setDragonText(LanguageManager.GetLocalize(232));
        setDragonPosition(0f, -403f);
        showDragon(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(233));
        setArrowPosition(0f, 145f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(234));
        yield return waitTap();
        rotateArrow(180f);
        setArrowPosition(-132f, -94f);
        setDragonText(LanguageManager.GetLocalize(235));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(236));
        yield return waitTap();
        rotateArrow(0f);
        showArrow(false);

        // Yielding the nested enumerator runs the whole status sequence before continuing. alone
        // is false, so the game stays paused with the dragon visible for the closing line that
        // follows.
        yield return(statusTutorial());

        setDragonText(LanguageManager.GetLocalize(237));
        showArrow(false);
        yield return waitTap();

        // Clears the tutorialTitle flag in the game data, then restores time before switching to
        // the menu scene.
        GameManager.Instance.data.tutorialTitle = false;
        setPause(false);
        GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>().goTo("menu", false);
    }

    private IEnumerator statusTutorial(bool alone = false) {
        // Needs an active object named Result, because GameObject.Find does not return inactive
        // objects. The upgrade panel under it is activated for the walkthrough and deactivated at
        // the end.
        var upgradePanel = GameObject.Find("Result").transform.Find("WinUpgradePanel").gameObject.GetComponent<UpgradePanel>();
        upgradePanel.gameObject.SetActive(true);

        setPause(true);
        setDragonText(LanguageManager.GetLocalize(238));
        setDragonPosition(0f,-202f);
        showDragon(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(239));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(240));
        // The four-argument overload places the arrow at its last two values, here (-619, 146).
        setArrowPosition(-440f, 146f, -619f, 146f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(241));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(242));
        setArrowPosition(-192f, 146f, -425f, 146f);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(243));
        setArrowPosition(481f, 146f, -6f, 146f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(244));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(245));
        setArrowPosition(738f, 146f, 148f, 146f);
        yield return waitTap();
        setDragonPosition(0f, 270f);
        showArrow(false);
        setDragonText(LanguageManager.GetLocalize(246));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(247));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(248));
        yield return waitTap();

        showArrow(true);
        setDragonText(LanguageManager.GetLocalize(249));
        setArrowPosition(-628f, 21f, -659f, 21f);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(250));
        yield return waitTap();
        // 언어
        setDragonText("装備中のショットは\n装備中と表示されます", "The shot being equipped is displayed as selected" );
        setDragonText(LanguageManager.GetLocalize(251));
        setArrowPosition(-590f, -370f);
        yield return waitTap();
        // 언어
        setDragonText("新しい装備を獲得するには\n必要数のソウルを消費する必要があります", "To acquire new equipment, you need to consume Soul.");
        setDragonText(LanguageManager.GetLocalize(252));
        setArrowPosition(-30f, -370f);
        yield return waitTap();

        // Switches the upgrade panel's list before the arrow points at the matching button.
        upgradePanel.setListNode(1);
        // 언어
        setDragonText("このボタンを押すと\nバレットの一覧が表示されます", "When this button is pushed, a list of bullets will be displayed.");
        setDragonText(LanguageManager.GetLocalize(253));
        setArrowPosition(0f, 21f, -270f, 24f);
        yield return waitTap();
        // 언어
        setDragonText("バレットを装備することで\n炎の種類を変えることができます", "By equipping a bullet, you can change the type of flame");
        setDragonText(LanguageManager.GetLocalize(254));
        yield return waitTap();

        upgradePanel.setListNode(2);
        // 언어
        setDragonText("このボタンを押すと\nスキルの一覧が表示されます", "When this button is pushed, a list of skills will be displayed.");
        setDragonText(LanguageManager.GetLocalize(255));
        setArrowPosition(628f, 21f, 110f, 21f);
        yield return waitTap();
        // 언어
        setDragonText("スキルを装備することで\nスキルゲージがたまったときに使用される\nスキルを変更することができます", "By equipping skills, you can change the skills used when skill gauges accumulate.");
        setDragonText(LanguageManager.GetLocalize(256));
        yield return waitTap();
        // 언어
        setDragonText("以上で説明を終了します！", "This completes the explanation.\nThank you very much!");
        setDragonText(LanguageManager.GetLocalize(257));
        showArrow(false);
        yield return waitTap();

        // Clears the tutorialStatus flag and selects ChangeShotButton before hiding the upgrade
        // panel.
        GameManager.Instance.data.tutorialStatus = false;
        Util.selectGameObject("ChangeShotButton");
        upgradePanel.gameObject.SetActive(false);
        // Started on its own, it gives time back and hides the dragon here; the battle tutorial
        // does that after its closing hint.
        if (alone) setPause(false);
    }

    /// <summary>
    /// Walks through five lines, pointing the arrow first at x = -355 and then at the mirrored x =
    /// 355 on the same row. It clears the tutorialContinue flag, restores time and then deactivates
    /// this panel's GameObject.
    /// </summary>
    private IEnumerator continueTutorial() {
        setPause(true);
        setDragonText(LanguageManager.GetLocalize(258));
        setDragonPosition(0f, 286f);
        showDragon(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(259));
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(260));
        setArrowPosition(-355f, -269f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(261));
        setArrowPosition(355f, -269f);
        showArrow(true);
        yield return waitTap();
        setDragonText(LanguageManager.GetLocalize(262));
        showArrow(false);
        yield return waitTap();

        GameManager.Instance.data.tutorialContinue = false;
        setPause(false);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // 矢印アニメーション
        if (arrow.gameObject.activeInHierarchy)
            arrow.localScale = Vector2.one * (1f + 0.1f * (1f + Mathf.Cos(20f * Time.unscaledTime)));

        // 連続タップ対策
        buttonWait -= Time.unscaledDeltaTime;

        // A press is taken either from the input adapter's Submit action or from a left mouse
        // button down in the same frame.
        if (inputAdapter.actions.Submit.WasPressed || Input.GetMouseButtonDown(0)) {
            if (buttonWait <= 0f) {
                onClickBlocker();
                // Restarting the cooldown only on an accepted press means held or rapid presses
                // inside 0.2 s are dropped rather than queued.
                buttonWait = buttonInterval;
            }
        }
    }

    private void showDragon(bool visible) {
        dragon.gameObject.SetActive(visible);
    }

    private void setDragonPosition(float x, float y) {
        dragon.anchoredPosition = new Vector2(x, y);
    }

    /// <summary>
    /// Only the first argument is written into the balloon text.
    /// </summary>
    public void setDragonText(string text, string textEng = "") {
        dragonText.text = text;
    }

    private void showArrow(bool visible) {
        arrow.gameObject.SetActive(visible);
    }

    private void setArrowPosition(float x, float y) {
        arrow.anchoredPosition = new Vector2(x, y);
    }

    /// <summary>
    /// The arrow's anchored position comes from pcX and pcY.
    /// </summary>
    private void setArrowPosition(float x, float y, float pcX, float pcY) {
        arrow.anchoredPosition = new Vector2(pcX, pcY);
    }

    private void rotateArrow(float degree) {
        arrow.rotation = Quaternion.AngleAxis(degree, Vector3.forward);
    }

    private void setBlocker(bool enabled) {
        // instead Button OnClick in inspector
        GameSound.Instance.playButton();
        blocker.GetComponent<Button>().enabled = enabled;
        blocker.SetActive(enabled);
    }

    /// <summary>
    /// Image.color returns a Color struct, so the copy is changed and assigned back; setting the
    /// alpha in place on the property would not compile.
    /// </summary>
    private void setBlackAlpha(float alpha) {
        var image = black.GetComponent<Image>();
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }

    /// <summary>
    /// Sets the flag that the current waitTap is polling. A tap with no wait active is cleared by
    /// the next waitTap call.
    /// </summary>
    public void onClickBlocker() {
        tapped = true;
    }
}
