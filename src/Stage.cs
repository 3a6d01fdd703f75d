/*
 * Runs one stage of a top-down shooter, from the intro camera move through regular battle, boss
 * battle and win, loss or ending. Awake builds a tiled background grid and a set of audio sources;
 * Start spawns the player, wires controller callbacks, starts the intro coroutine and spawns the
 * enemy group. Update drives a small state machine (Start, Battle, BossBattle, then Win, Lose,
 * Ending or Result), keeps the camera on the player and damages the player outside the map bounds.
 * Kills reported through countDefeat raise defeatCount until bossDefeatCount spawns the boss, and
 * gameClear or gameOver end the fight. The static stage numbers and score survive scene loads and
 * feed the level, medal and progress logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// ステージ全体を管理するクラス。
/// </summary>
public class Stage : MonoBehaviour
{
    /// <summary>
    /// Index of the final sub-stage: when subStageNumber equals it, the main boss and boss BGM are
    /// used, otherwise midBoss[subStageNumber] and mid-boss BGM; getLevel also assumes 1 +
    /// maxSubStage sub-stages per stage.
    /// </summary>
    public static int maxSubStage = 1;
    /// <summary>
    /// Used only by clearMedal: with 6, stageNumber 0 to 6 gives 0 medals, 7 to 13 gives 1, and so
    /// on.
    /// </summary>
    public static int lastStageNumber = 6;
    public GameObject playerObj;
    public GameObject PoweruUpItem;
    public float startTime = 0.0f;
    /// <summary>
    /// Static, so it survives scene reloads. BGM and enemy group lookups take it modulo 7, so stage
    /// numbers past 6 reuse the content of stages 0 to 6.
    /// </summary>
    public static int stageNumber = 0;
    public static int subStageNumber = 0;
    public Texture2D cursorTexture;
    public Texture2D cursorTextureAim;
    /// <summary>
    /// Static running score across stages; only resetScore clears it.
    /// </summary>
    public static int score = 0;
    public int PowerUpDropCount;
    public int PowerUpDropRate = 100;
    /// <summary>
    /// Countdown for the current state, seeded from startTime in Start; only the Start state acts
    /// when it reaches zero, switching to Battle.
    /// </summary>
    float currentStateTime;
    /// <summary>
    /// Battle clock used by calcScore's time decay; it also advances during the Start state and
    /// stops while timeScale is zero.
    /// </summary>
    float stageTime;
    public StageState state { get; private set; }
    public Player player = null;
    public GameObject playerDeath;
    public GameObject pclDeath;
    public GameObject pclDeath2;
    public GameObject pclVanishEnemy;
    public GameObject pclVanishEnemyBullet;
    public GameObject pclOutOfBounds;

    /// <summary>
    /// One entry of the weighted drop table read by chooseItem; rate is that item's share of the 0
    /// to 1 random range.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        public GameObject item;
        public float rate;
    }
    /// <summary>
    /// Rates are consumed in array order; if they sum to less than 1, the leftover share produces
    /// no item.
    /// </summary>
    public ItemData[] items;
    public GameObject soulItem;
    public float itemSpeed;

    /// <summary>
    /// Set by makeBoss; after gameClear the boss object is deactivated but still referenced here.
    /// </summary>
    public Enemy boss { get; private set; }

    /// <summary>
    /// Reset in Start and raised by countDefeat, including the boss kill counted in gameClear.
    /// </summary>
    public int defeatCount { get; private set; }

    public int coin { get; private set; }

    /// <summary>
    /// Integer division gives the number of full loops through all stages, e.g. stageNumber 15 / 7
    /// = 2 medals.
    /// </summary>
    public int clearMedal { get { return stageNumber / (lastStageNumber + 1); } }
    public int itemCount = 0;
    public int itemMaxCount;

    StageCanvas canvas;

    Controller controller;
    public bool enabledStick;
    public bool enabledTap;

    /// <summary>
    /// Parent object holding the spawned regular enemies; gameClear destroys its children directly.
    /// </summary>
    public GameObject enemies { get { return enemyGen.enemies; } }
    /// <summary>
    /// defeatCount needed during Battle before the boss is spawned.
    /// </summary>
    public int bossDefeatCount;
    public float autoTargetRange;

    /// <summary>
    /// Half-extents from the origin; the player is out of bounds when either coordinate's absolute
    /// value reaches the matching component.
    /// </summary>
    Vector2 mapBounds;
    GameObject mapChips;
    GameObject mapPcls;
    /// <summary>
    /// Latch so the warning UI and looping sound are toggled only on entering or leaving the
    /// bounds, not every frame.
    /// </summary>
    bool outOfBounds = false;
    /// <summary>
    /// False during the intro camera move; once true, Update scrolls the map and showPlayer keeps
    /// the camera on the player.
    /// </summary>
    public bool isLookingAtPlayer = false;

    public EnemyGenerator enemyGen;
    public bool hasEndingScene = false;
    public float bgmVolume;
    /// <summary>
    /// Parallax factor for the background chips relative to the player.
    /// </summary>
    float mapScrollRate;
    /// <summary>
    /// Countdown to the next random boss shout during BossBattle.
    /// </summary>
    float bossShoutTime;
    Vector2 hotspot;

    public GameObject audioSourceObj;
    AudioSource seSource;
    AudioSource seSourceEnemy;
    AudioSource seSourceShotLoop;
    AudioSource seSourceWarning;
    AudioSource seSourceOutOfBoundsWarning;
    public AudioClip seDamage;
    public AudioClip seDeath;
    public AudioClip seCharge;
    public AudioClip seChargeShot;
    public AudioClip seSkill;
    public AudioClip seEnemyDamage;
    public AudioClip seEnemyDeath;
    public AudioClip seBossDamage;
    public AudioClip seBossDeath;
    public AudioClip seBossCry;
    public AudioClip seBossShout;
    public AudioClip seWarning;
    public AudioClip seOutOfBoundsWarning;
    public AudioClip seFlyAway;
    public AudioClip seGameOver;
    public AudioClip seGameClear;
    public AudioClip seResultLoss;
    public AudioClip seResultWin;
    public AudioClip seStartVoice;

    /// <summary>
    /// Uses PlayOneShot on the shared source so several clips can overlap; a null clip is ignored.
    /// </summary>
    public void playSe(AudioClip clip)
    {
        if (clip != null) seSource.PlayOneShot(clip);
    }
    /// <summary>
    /// Play restarts the clip on its own source, so rapid enemy deaths restart one sound instead of
    /// stacking.
    /// </summary>
    public void playSeEnemyDeath()
    {
        seSourceEnemy.Play();
    }
    public void playSeCharge()
    {
        seSourceShotLoop.clip = seCharge;
        seSourceShotLoop.Play();
    }
    /// <summary>
    /// Returns while anything is playing on the loop source, including the charge clip, so the shot
    /// loop only starts once that source has been stopped.
    /// </summary>
    public void playSeShotLoop()
    {
        if (seSourceShotLoop.isPlaying) return;
        seSourceShotLoop.clip = seChargeShot;
        seSourceShotLoop.Play();
    }
    public void stopSeShotLoop()
    {
        seSourceShotLoop.Stop();
    }

    /// <summary>
    /// Volume is divided by 0.5 and scaled by the saved sound setting, so the default 0.5 maps to
    /// soundVolume itself; e.g. 0.4 with soundVolume 1.0 gives 0.8. Every source is added to
    /// audioSourceObj.
    /// </summary>
    AudioSource makeAudioSource(AudioClip clip, bool loop = false, float volume = 0.5f)
    {
        var auSource = audioSourceObj.AddComponent<AudioSource>();
        auSource.clip = clip;
        auSource.loop = loop;
        auSource.volume = volume / 0.5f * GameManager.Instance.data.soundVolume;
        return auSource;
    }

    void Awake()
    {
        canvas = GameObject.Find("StageCanvas").GetComponent<StageCanvas>();

        // Replaces any object assigned in the inspector with a fresh, unparented GameObject that
        // holds all the stage's audio sources.
        audioSourceObj = new GameObject();
        seSource = makeAudioSource(seDamage);
        seSourceEnemy = makeAudioSource(seEnemyDeath);
        seSourceShotLoop = makeAudioSource(seCharge, true);
        seSourceWarning = makeAudioSource(seWarning, true);
        seSourceOutOfBoundsWarning = makeAudioSource(seOutOfBoundsWarning, true, 0.4f);

        enabledStick = true;
        enabledTap = true;
        isLookingAtPlayer = false;

        // チュートリアルの場合の例外処理
        if (GameManager.Instance.data.tutorialTitle)
        {
            // The tutorial forces the first stage so BGM, level, medal and boss choice all use
            // stage 0, sub-stage 0.
            stageNumber = 0;
            subStageNumber = 0;
        }

        mapChips = GameObject.Find("MapChips");
        mapPcls = GameObject.Find("MapPcls");
        GameObject mapChip = mapChips.transform.Find("chip").gameObject;  // 背景マップのもと
        GameObject mapPcl = mapPcls.transform.Find("pcl").gameObject;  // 背景パーティクルのもと
        // The loops below span -(mapNum + 1) to mapNum + 1, an 11 by 11 grid; the centre cell gets
        // no clone.
        int mapNum = 4;
        Color borderColor = new Color(0.5f, 0.3f, 0.2f);

        var renderer = mapChip.GetComponent<SpriteRenderer>();
        // World-space renderer bounds include scale, so clones spaced by this size tile edge to
        // edge.
        var chipSize = renderer.bounds.size;
        float cx = chipSize.x;  // マップチップの横幅
        float cy = chipSize.y;  // 縦幅

        // 外側1周サイズを大きくしました
        for (int i = -(mapNum + 1); i <= (mapNum + 1); ++i)
        {
            for (int j = -(mapNum + 1); j <= (mapNum + 1); ++j)
            {
                if (i == 0 && j == 0) continue;

                // マップ背景作成
                Vector3 pos = new Vector3(i * cx, j * cy, mapChips.transform.position.z);
                GameObject clone = Instantiate(mapChip, mapChips.transform);
                clone.transform.position = pos;

                pos.z = mapPcls.transform.position.z;
                // The two outer rings (|i| or |j| of 4 or 5) form the out-of-bounds border: the
                // clone's children are destroyed and the out-of-bounds particle replaces the
                // normal one.
                if (Mathf.Abs(i) >= mapNum || Mathf.Abs(j) >= mapNum)
                {
                    // 境界の外側はパーティクル差し替え
                    foreach (Transform child in clone.transform)
                    {
                        GameObject.Destroy(child.gameObject);
                    }
                    var pclClone = Instantiate(pclOutOfBounds, mapPcls.transform);
                    pclClone.transform.position = pos;
                    pclClone.transform.localScale = Vector3.one;
                }
                else
                {
                    var pclClone = Instantiate(mapPcl, mapPcls.transform);
                    pclClone.transform.position = pos;
                }
            }
        }

        // With chips centred on their positions, the bound sits at the outer edge of the ring |i|
        // = 3; e.g. a 10-unit chip gives 35, where out-of-bounds damage begins.
        mapBounds = new Vector2(cx * (mapNum - 0.5f), cy * (mapNum - 0.5f));
        outOfBounds = false;
        mapScrollRate = 0.4f;
    }

    void Start()
    {
        // ゲーム開始時に自機を配置
        player = Instantiate(playerObj, Vector3.zero, Quaternion.identity).GetComponent<Player>();

        // Registers this stage so other objects can reach it through GameManager.
        GameManager.Instance.stage = this;

        player.InitPowerUp();

        GameSound.Instance.setBgmVolume(bgmVolume);
        // Seven stage BGMs cycle with stageNumber, matching the seven stages counted by
        // clearMedal.
        GameSound.Instance.playBgm(GameSound.Instance.bgmStages[stageNumber % 7]);

        stageTime = 0.0f;
        currentStateTime = startTime;
        state = StageState.Start;

        controller = GameObject.Find("Controller").GetComponent<Controller>();

        // Buttons 0 and 1 fire and button 3 uses the skill; button 2 has empty callbacks, but its
        // pressed state is read in stickCallback for strafing.
        controller.buttons[0].onUp = buttonUp;
        controller.buttons[0].onDown = buttonDown;
        controller.buttons[1].onUp = button1Up;
        controller.buttons[1].onDown = button1Down;
        controller.buttons[2].onUp = button2Up;
        controller.buttons[2].onDown = button2Down;
        controller.buttons[3].onUp = button3Up;
        controller.buttons[3].onDown = button3Down;
        controller.stickCallback = stickCallback;
        controller.rotationCallback = rotationCallback;

        // Input stays off until updateBegin finishes the intro camera move.
        controller.enabled = false;

        defeatCount = 0;
        coin = 0;

        canvas = GameObject.Find("StageCanvas").GetComponent<StageCanvas>();
        canvas.toStartState();
        canvas.updateAll();

        if (clearMedal >= 1)
        {
            var medal = canvas.transform.Find("ClearMedal").gameObject;
            medal.GetComponent<ClearMedal>().setNumber(clearMedal);
            medal.SetActive(true);
        }

        // The intro runs independently of currentStateTime; if startTime is shorter than the
        // intro, Battle begins while the camera is still moving and input is still off.
        StartCoroutine(updateBegin());

        awakeGroup();
    }

    public void awakeGroup()
    {
        // The tutorial scene spawns no enemy group from the config table.
        if (SceneManager.GetActiveScene().name == "stageTutorial")
        {
            return;
        }

        var stageGroup = ConfigController.GetConfigs<Sys_EnemyGroup>().Values;

        // Config rows are 1-based, e.g. stageNumber 8 and subStageNumber 0 look up Stage 2,
        // SubStage 1; a matching row is required, since FirstOrDefault yields null otherwise.
        string group = stageGroup.FirstOrDefault(t => t.Stage == stageNumber % 7 + 1 &&  t.SubStage == subStageNumber + 1).Group;
        Debug.Log("stage number:" + stageNumber  + group);
        // Group is used as a Resources path and its prefab is instantiated at the prefab's own
        // position.
        Instantiate(Resources.Load<GameObject>(group));
    }

    public bool isBossBattle
    {
        get { return state == StageState.BossBattle; }
    }

    public static void resetScore()
    {
        score = 0;
    }

    void Update()
    {
        // Returns before advancing stageTime so paused time is not counted in the score decay.
        if (Time.timeScale == 0.0f) return;  // ポーズ中は更新しない
        stageTime += GameTime.Instance.battle.delta;

        // Result freezes everything below, including camera follow and map scrolling.
        if (state == StageState.Result) return;

        // Only the chip layer scrolls, at 0.4 of the player's position; e.g. the player at x 100
        // puts the chips at x 40. The particle layer does not move.
        if (isLookingAtPlayer)
        {
            Vector3 mapPos = mapChips.transform.position;
            mapPos.x = player.transform.position.x * mapScrollRate;
            mapPos.y = player.transform.position.y * mapScrollRate;
            mapChips.transform.position = mapPos;
        }

        showPlayer();
        canvas.updateLifeSliderPosition();

        // During the ending the camera still follows the player, but bounds damage, boss logic,
        // the state countdown and cursor handling are skipped.
        if (state == StageState.Ending)
        {
            return;
        }

        if (state == StageState.Battle || state == StageState.BossBattle)
        {
            // Per-axis test, so the playable area is a rectangle rather than a circle.
            if (Mathf.Abs(player.transform.position.x) >= mapBounds.x ||
                Mathf.Abs(player.transform.position.y) >= mapBounds.y)
            {
                if (!outOfBounds)
                {
                    outOfBounds = true;
                    canvas.showOutOfBoundsWarning(outOfBounds);
                    seSourceOutOfBoundsWarning.Play();
                }
                // Applied every frame spent outside and not scaled by delta, so damage per second
                // depends on frame rate.
                player.damage(player.maxLife * 0.1f, Vector2.zero);  // 壁に突っ込んだらダメージ
            }
            else
            {
                if (outOfBounds)
                {
                    outOfBounds = false;
                    canvas.showOutOfBoundsWarning(outOfBounds);
                    seSourceOutOfBoundsWarning.Stop();
                }
            }
        }

        if (state == StageState.BossBattle)
        {
            // Held off every frame of the boss fight so no new regular enemies spawn.
            enemyGen.running = false;
            bossShoutTime -= GameTime.Instance.battle.delta;
            if (bossShoutTime <= 0)
            {
                playSe(seBossShout);
                bossShoutTime = Random.Range(5.0f, 7.0f);
            }

            canvas.updateBossLifeSliderPosition();
            // Returning here skips the state countdown and the cursor handling below while the
            // boss fight lasts.
            return;
        }

        if (state == StageState.Battle)
        {
            // toBossBattleState changes the state, so this fires only once per stage.
            if (defeatCount >= bossDefeatCount)
            {
                toBossBattleState();
            }
        }

        // The countdown runs in every state that reaches here, but only Start reacts to it.
        currentStateTime -= GameTime.Instance.battle.delta;
        if (currentStateTime <= 0.0f)
        {
            switch (state)
            {
                case StageState.Start:
                    {
                        toBattleState();
                        break;
                    }
                default: 
                    {
                        break;
                    }
            }
        }
        // With a gamepad as the last input the cursor is hidden; otherwise the custom crosshair is
        // shown. Every other state that reaches here restores the default cursor.
        if(state == StageState.Battle || state == StageState.BossBattle)
        {
            if (InputManagerExtension.PlayerActions.LastInputType ==InControl.BindingSourceType.DeviceBindingSource)
            {
                Cursor.visible = false;
            }
            else
            {
                ShowCursor(true);
            }
        }
        else
        {
            ShowCursor(false);
        }
    }

    /// <summary>
    /// Over 3 seconds of battle time the camera rises from 200 units below to its start position
    /// while zooming from size 80 to 40, blended by Util.smoothStep; e.g. a blend factor of 0.5
    /// gives size 60 and 100 units below. It then waits one more second before enabling follow,
    /// input and the life bar.
    /// </summary>
    IEnumerator updateBegin()
    {
        canvas.showPlayerLife(false);

        float begSize = 80.0f;
        float endSize = 40.0f;
        Vector3 begPos = Camera.main.transform.position + new Vector3(0.0f, -200.0f, 0.0f);
        Vector3 endPos = Camera.main.transform.position;

        float length = 3.0f;
        float time = 0.0f;

        while (time < length)
        {
            float t = Util.smoothStep(time / length);
            Camera.main.orthographicSize = begSize * (1.0f - t) + endSize * t;
            Camera.main.transform.position = begPos * (1.0f - t) + endPos * t;

            time += GameTime.Instance.battle.delta;
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);

        isLookingAtPlayer = true;

        controller.enabled = true;

        canvas.showPlayerLife(true);
    }

    /// <summary>
    /// Fades the stage BGM, plays the looping warning for 3 seconds, then starts the boss or
    /// mid-boss BGM according to the sub-stage.
    /// </summary>
    IEnumerator playSeWarning()
    {
        GameSound.Instance.stopBgm(0.5f);
        seSourceWarning.Play();

        yield return new WaitForSeconds(3.0f);

        seSourceWarning.Stop();

        if (subStageNumber == maxSubStage)
        {
            GameSound.Instance.playBgm(GameSound.Instance.bgmBoss);
        }
        else
        {
            GameSound.Instance.playBgm(GameSound.Instance.bgmMidBoss);
        }
    }

    /// <summary>
    /// Stops firing and movement, disables input and enters Result, which makes Update return right
    /// after advancing stageTime.
    /// </summary>
    public void showResult(bool gameClear)
    {
        player.endFire();

        player.setVelocity(0.0f);
        player.resetForce();

        controller.enabled = false;

        canvas.showResult(gameClear);

        state = StageState.Result;
    }

    /// <summary>
    /// The hotspot is the centre of cursorTexture and is reused for the aim texture. Holding the
    /// left mouse button swaps in the aim image; passing false resets to the system cursor but
    /// still leaves it visible.
    /// </summary>
    public void ShowCursor(bool value)
    {

        Cursor.visible = true;
        hotspot = new Vector2(cursorTexture.width / 2, cursorTexture.height / 2);

        if (value)
        {
            if (Input.GetMouseButton(0))
            {
                Cursor.SetCursor(cursorTextureAim, hotspot, CursorMode.ForceSoftware);
            }
            else
            {
                Cursor.SetCursor(cursorTexture, hotspot, CursorMode.ForceSoftware);
            }
        }
        else
        {
            Cursor.SetCursor(null,Vector2.zero, CursorMode.ForceSoftware);
        }
    }

    void toEndingState()
    {
        StartCoroutine(updateEnding());
    }

    /// <summary>
    /// Timeline: 3 s wait, then input off and player stopped, 2 s, fade to white over 2 s, boss
    /// ending set up behind the white, fade back over 2 s, 3 s, blast effect, 1 s, boss hidden, 5
    /// s, fade to white, 2 s, save and switch scene. During the first wait the state is still
    /// whatever it was when gameClear ran, so Update keeps running that state's logic.
    /// </summary>
    IEnumerator updateEnding()
    {
        // ここでアチーブメント
        AchievementController.UnLockAchieve("GameFinish");

        yield return new WaitForSeconds(3.0f);

        controller.enabled = false;

        canvas.transform.Find("PauseButton").gameObject.SetActive(false);

        GameObject endingPanel = canvas.transform.Find("EndingPanel").gameObject;
        endingPanel.SetActive(true);

        Transform texts = endingPanel.transform.Find("textback");
        List<Image> endingTexts = new List<Image>();
        endingTexts.Add(texts.Find("text0").GetComponent<Image>());
        endingTexts.Add(texts.Find("text1").GetComponent<Image>());
        endingTexts.Add(texts.Find("text2").GetComponent<Image>());
        endingTexts.Add(texts.Find("text3").GetComponent<Image>());

        player.setVelocity(0.0f);
        player.resetForce();

        player.endFire();

        canvas.hideBossInfo();

        GameSound.Instance.stopBgm(0.5f);

        // Setting Ending stops Update's bounds, boss and cursor logic while the camera keeps
        // following.
        state = StageState.Ending;

        yield return new WaitForSeconds(2.0f);

        Image whiteImg = endingPanel.transform.Find("white").gameObject.GetComponent<Image>();
        yield return Util.changeImageAlphaCr(whiteImg, 1.0f, 2.0f);

        // Fixed zoom for the ending shot, replacing the boss-fight zoom.
        Camera.main.orthographicSize = 25.0f;

        GameSound.Instance.playBgm(GameSound.Instance.bgmEnding);

        canvas.hideInfo();

        player.resetDirection(Vector2.right);

        // BossEnding is a child of this stage, placed 30 units to the right of the player, who is
        // turned to face right toward it.
        GameObject bossObj = transform.Find("BossEnding").gameObject;
        bossObj.transform.position = player.transform.position + new Vector3(30, 0, 0);
        bossObj.SetActive(true);

        yield return Util.changeImageAlphaCr(whiteImg, 0.0f, 2.0f);

        yield return new WaitForSeconds(3.0f);

        GameObject pclObj = bossObj.transform.Find("PclHolyBlast").gameObject;
        pclObj.SetActive(true);

        yield return new WaitForSeconds(1.0f);


        GameObject bossModelObj = bossObj.transform.Find("boss").gameObject;
        bossModelObj.SetActive(false);

        GameObject magicCircle = bossObj.transform.Find("magiccircle").gameObject;
        magicCircle.SetActive(false);

        playSe(seBossDeath);  // サウンドはモデル消した後に持ってくることで、なんかヘンな音になる
        playSe(seBossShout);
        yield return new WaitForSeconds(5.0f);

        yield return Util.changeImageAlphaCr(whiteImg, 1.0f, 2.0f);

        yield return new WaitForSeconds(2.0f);

        // Saved before the scene switch; nextScene tells the story scene where to go after it
        // plays.
        GameManager.Instance.data.save();

        StoryData.nextScene = StoryData.NextScene.StageSelect;
        GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>().goTo("story6", false);
    }

    public void toBattleState()
    {
        state = StageState.Battle;
        // Starts regular enemy spawning; BossBattle turns it off again.
        enemyGen.running = true;

        canvas.toBattleState();
    }

    /// <summary>
    /// The warning coroutine handles BGM while the first boss shout is scheduled 3 seconds after
    /// the cry.
    /// </summary>
    public void toBossBattleState()
    {
        StartCoroutine(playSeWarning());

        bossShoutTime = 3.0f;
        playSe(seBossCry);

        state = StageState.BossBattle;

        makeBoss();

        canvas.toBossBattleState();
    }

    /// <summary>
    /// The win panel appears 3 seconds later, which leaves time for the vanish effects from
    /// gameClear.
    /// </summary>
    public void toWinState()
    {
        state = StageState.Win;

        StartCoroutine(updateWinState());
    }

    public IEnumerator updateWinState()
    {
        yield return new WaitForSeconds(3.0f);
        canvas.toWinState();
    }

    /// <summary>
    /// Keeps the camera centred on the player. In the boss fight the zoom eases toward 40 times the
    /// player-to-boss distance divided by 40, clamped to 1.0 to 1.2; e.g. a distance of 60 gives
    /// 1.5, clamped to 1.2, so 48, and 20 gives 40. The size changes by at most 40 units per
    /// second, so 40 to 48 takes 0.2 s.
    /// </summary>
    void showPlayer()
    {
        if (!isLookingAtPlayer) return;  //画面追従しないときはカメラの向きを更新しない

        Vector3 camPos = Camera.main.transform.position;
        Vector3 pos = player.transform.position;
        Camera.main.transform.position = new Vector3(pos.x, pos.y, camPos.z);

        if (state == StageState.BossBattle)
        {
            Vector3 bossPos = boss.transform.position;

            float currentDist = Vector2.Distance(pos, bossPos);
            float baseSize = 40.0f;
            float endScale = Mathf.Clamp(currentDist / (80.0f / 2), 1.0f, 1.2f) * baseSize;
            float startScale = Camera.main.orthographicSize;

            float diff = endScale - startScale;
            float limit = 40.0f * GameTime.Instance.battle.delta;

            if (Mathf.Abs(diff) <= limit)
            {
                Camera.main.orthographicSize = endScale;
            }
            else
            {
                Camera.main.orthographicSize = startScale + Mathf.Sign(endScale - startScale) * limit;
            }
        }
    }

    /// <summary>
    /// Consecutive level per sub-stage; with maxSubStage 1, stage 2 sub-stage 1 gives 1 + 2 * 2 =
    /// 5.
    /// </summary>
    public int getLevel()
    {
        return subStageNumber + stageNumber * (1 + maxSubStage);
    }

    /// <summary>
    /// Spawns the boss 70 units from the player in a random direction (straight right in the
    /// tutorial). The final sub-stage uses enemyGen.boss and others use midBoss[subStageNumber], so
    /// that array needs an entry for each earlier sub-stage. The boss level also depends on the
    /// clear medals.
    /// </summary>
    void makeBoss()
    {
        float bossShift = 70.0f;
        var pos = Util.randomOnCircle(bossShift, player.transform.position);
        if (GameManager.Instance.data.tutorialTitle)
        {
            pos = player.transform.position + new Vector3(bossShift, 0.0f, 0.0f);
        }

        // ボス生成
        if (subStageNumber == maxSubStage)
        {
            boss = Instantiate(enemyGen.boss, pos, Quaternion.identity).GetComponent<Enemy>();
        }
        else
        {
            boss = Instantiate(enemyGen.midBoss[subStageNumber], pos, Quaternion.identity).GetComponent<Enemy>();
        }
        boss.setBossLevel(getLevel(), clearMedal);
        updateBossLife();
    }

    /// <summary>
    /// Walks a single random number down the table; e.g. rates 0.2 and 0.3 with random 0.45 leave
    /// 0.25 and then -0.05, picking the second item, while random 0.6 returns null.
    /// </summary>
    public GameObject chooseItem()
    {
        float random = Random.value;
        foreach (var it in items)
        {
            random -= it.rate;
            if (random <= 0.0f) return it.item;
        }
        return null;
    }

    public void makeSoulItem(Vector2 pos)
    {
        makeItem(soulItem, pos);
    }

    /// <summary>
    /// Gives the item a random direction from Util.randomOnCircle scaled by itemSpeed; null items
    /// are ignored.
    /// </summary>
    public void makeItem(GameObject item, Vector2 pos)
    {
        if (item == null) return;

        makeItem(item, pos, Util.randomOnCircle(1.0f) * itemSpeed);
    }

    /// <summary>
    /// An item without a Rigidbody2D is still spawned but does not move.
    /// </summary>
    void makeItem(GameObject item, Vector2 pos, Vector2 velocity)
    {
        if (item == null) return;

        GameObject obj = Instantiate(item, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
        if (obj == null) return;

        Rigidbody2D rigidbody2d = obj.GetComponent<Rigidbody2D>();
        if (rigidbody2d == null) return;

        rigidbody2d.velocity = velocity;
    }

    public void updatePlayerLife()
    {
        canvas.updateLife();
    }

    public void updateBossLife()
    {
        canvas.updateBossLife();
    }

    public void updateSkillGage()
    {
        canvas.updateSkill();
    }

    /// <summary>
    /// Each soul is worth 2 coins; unlike countDefeat it adds no score and no defeat.
    /// </summary>
    public void addSoul(int newSoul)
    {
        coin += 2 * newSoul;
        canvas.updateCoin();
    }

    /// <summary>
    /// Score decays with battle time and missing life; e.g. base 10 after 100 s (factor about 0.68)
    /// at half life (0.75) gives 5 * 10 * 0.68 * 0.75, truncated to 25. At zero elapsed time and
    /// full life the result is 5 times the base.
    /// </summary>
    int calcScore(float baseScore)
    {
        float elapsedScore = Mathf.Pow(0.9961f, stageTime);  // 100秒で6%減点、200秒で9.6%減点
        float lifeScore = 0.5f * (player.getLife() / player.maxLife + 1.0f);  // ライフが減っていると50%ペナルティ
        return (int)(5.0f * baseScore * elapsedScore * lifeScore);
    }

    public void showDamageNum(float damage, Transform t)
    {
        int num = (int)(damage * 10);
    }

    public void showSoulNum(int num, Transform t)
    {
    }

    public void showHealNum(float heal, Transform t)
    {
    }

    /// <summary>
    /// Every itemMaxCount pickups during a battle gives the player a child unit and resets the
    /// counter. Pickups outside battle keep counting, so the first pickup after battle resumes can
    /// trigger it.
    /// </summary>
    public void countItem(DropItem item)
    {
        itemCount++;
        if (itemCount >= itemMaxCount)
        {
            if(state == StageState.Battle || state == StageState.BossBattle)
            {
                player.addChild();
                itemCount = 0;
            }
        }

        canvas.updateItemCount();
    }
    /// <summary>
    /// The coin value doubles as the base for calcScore; the kill is also added to the saved
    /// lifetime kill count.
    /// </summary>
    public void countDefeat(int newCoin)
    {
        coin += newCoin;
        defeatCount++;
        score += calcScore(newCoin);

        canvas.updateCoin();
        canvas.updateDefeat();
        canvas.updateScore();

        GameManager.Instance.data.killCount++;
    }

    /// <summary>
    /// Does nothing if the player is already dead, so a simultaneous death stays a loss. Otherwise
    /// it drops souls, counts the boss kill, clears the field, saves progress and chooses the
    /// ending or win sequence.
    /// </summary>
    public void gameClear()
    {
        if (player.getLife() <= 0.0f) return;

        canvas.hideBossInfo();

        // ボスのまわりのアイテム配置
        int soulNum = (1 + subStageNumber) * 3;
        if (subStageNumber == maxSubStage)
        {
            soulNum *= 2;
        }
        for(int i = 0; i < soulNum; ++i)
        {
            makeSoulItem(boss.transform.position);
        }
        countDefeat(boss.coin);

        // Shielding the player keeps leftover hits from causing a gameOver during the win
        // sequence.
        player.shielded = true;
        enemyGen.running = false;

        // 弾消す
        GameObject[] enemyBullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
        foreach (var b in enemyBullets)
        {
            Util.playParticleSystem(pclVanishEnemyBullet, b.transform.position, null);
            Destroy(b);
        }

        // 雑魚敵消す
        foreach (Transform child in enemies.transform)
        {
            Util.playParticleSystem(pclVanishEnemy, child.position, null);
            Destroy(child.gameObject);
        }

        // 僚機消す
        GameObject[] teams = GameObject.FindGameObjectsWithTag("Team");
        foreach (var t in teams)
        {
            Destroy(t);
        }


        playSe(seBossCry);
        playSe(seBossDeath);
        Util.playParticleSystem(boss.pclDeath, boss.transform.position, null);  // ボスをボンッ
        // Deactivated rather than destroyed, so code that still reads boss, such as showPlayer
        // while the state stays BossBattle, keeps a valid object.
        boss.gameObject.SetActive(false);  // ボスを消す

        GameData data = GameManager.Instance.data;
        // Progress is stored only outside the tutorial, on the final sub-stage, and only when this
        // stage is at or beyond the furthest one recorded, so replaying an earlier stage skips it.
        if (data.tutorialTitle == false && subStageNumber == maxSubStage && data.stages <= stageNumber)
        {
            GameManager.Instance.data.setNextStage(stageNumber + 1);
            GameManager.Instance.data.save();
        }

        if(state == StageState.BossBattle&& subStageNumber == maxSubStage)
        {
            Debug.Log("stageNumber:" + stageNumber);
            // The achievement key is the active scene name followed by "_boss".
            var achieveName = SceneManager.GetActiveScene().name + "_boss";
            AchievementController.UnLockAchieve(achieveName);
        }

        // The ending plays only on the final sub-stage of a stage that has one; all other clears
        // go to the win panel.
        if (hasEndingScene && subStageNumber == maxSubStage)
        {
            toEndingState();
        }
        else
        {
            toWinState();
        }

        player.gun.reset();
        player.powerLevel = 0;
    }

    public void gameOver()
    {
        // Only the first call from a battle state acts; the state then becomes Lose, which blocks
        // repeats.
        if (state != StageState.Battle && state != StageState.BossBattle) return;

        // Update no longer checks bounds in Lose, so the warning and its looping sound must be
        // cleared here.
        if (outOfBounds)
        {
            canvas.showOutOfBoundsWarning(false);
            seSourceOutOfBoundsWarning.Stop();
        }

        enemyGen.running = false;

        state = StageState.Lose;

        StartCoroutine(updatePlayerDeath());

        player.gun.reset();
        player.powerLevel = 0;
    }

    /// <summary>
    /// Plays the death sound and a ring effect that lasts 2 s, hides the player after 0.1 s, then
    /// shrinks a death object to scale 0.1 over 0.5 s of battle time. dir stays 0, so the rotation
    /// is the identity. Finally it plays the death particle and shows the lose screen one frame
    /// later.
    /// </summary>
    IEnumerator updatePlayerDeath()
    {
        playSe(seDeath);
        player.stop(true);

        GameObject circle = Instantiate(pclDeath2, player.transform.position + new Vector3(0, 0, -1), Quaternion.identity);
        Destroy(circle, 2.0f);

        yield return new WaitForSeconds(0.1f);
        player.gameObject.SetActive(false);

        // The deactivated player's transform is still readable for positioning.
        GameObject death = Instantiate(playerDeath, player.transform.position, Quaternion.identity);

        float time = 0.5f;

        float scaleBeg = death.transform.localScale.x;
        float scaleEnd = 0.1f;

        float t = 0;
        while (t < time)
        {
            float rate = t / time;
            float dir = 0;
            float scale = scaleBeg * (1 - rate) + scaleEnd * rate;

            death.transform.localScale = new Vector3(scale, scale, 1);
            death.transform.localRotation = Quaternion.FromToRotation(Vector3.right, new Vector3(Mathf.Cos(dir), Mathf.Sin(dir), 0.0f));

            yield return null;

            t += GameTime.Instance.battle.delta;
        }

        Util.playParticleSystem(pclDeath, player.transform.position, null);

        Destroy(death);

        yield return null;
        canvas.toLoseState();
    }

    /// <summary>
    /// range doubles as the starting minimum, so only objects strictly closer than range can be
    /// chosen; in a boss fight the boss is considered first, then every object tagged Enemy.
    /// </summary>
    public GameObject findNearestEnemy(Vector2 pos, float range)
    {
        GameObject enemy = null;
        float minDist = range;

        if (isBossBattle)
        {
            float dist = Vector2.Distance(pos, boss.transform.position);
            if (dist < minDist)
            {
                enemy = boss.gameObject;
                minDist = dist;
            }
        }

        GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject obj in objects)
        {
            if (obj == boss) continue;

            float d = Vector2.Distance(pos, obj.transform.position);
            if (d < minDist)
            {
                enemy = obj;
                minDist = d;
            }
        }
        return minDist <= range ? enemy : null;
    }

    /// <summary>
    /// In a boss fight a rendered boss is returned at once, whatever its distance, unless
    /// exceptBoss is set. Otherwise it returns the nearest rendered Enemy-tagged object within 1000
    /// units, or null.
    /// </summary>
    public GameObject findNearestEnemyForShot(Vector2 pos, bool exceptBoss = false)
    {
        GameObject enemy = null;
        float minDist = 1000;

        if (isBossBattle)
        {
            // ボスに当たり判定がついた段階で返す処理(キャラが画面内にいる場合に限りボスを返す)
            if (!exceptBoss)
            {
                // 画面に表示されているか検出する
                if (boss.isRendered)
                {
                    return boss.gameObject;
                }
            }
        }

        GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject obj in objects)
        {
            if (obj == boss) continue;
            // Skips entries destroyed earlier in the same frame.
            if (obj == null) continue;

            // 画面に表示されているかの判定を更新
            if (obj.GetComponent<Enemy>().isRendered)
            {
                float d = Vector2.Distance(pos, obj.transform.position);
                if (d < minDist)
                {
                    enemy = obj;
                    minDist = d;
                }
            }
        }

        return enemy;
    }

    /// <summary>
    /// While the player is in the Shoot charge state and button 2 is held, it moves without turning
    /// (strafing); otherwise it moves and faces the stick.
    /// </summary>
    void stickCallback(Vector2 stick)
    {
        if (!enabledStick) return;

        if (player.chargeState == Player.ChargeState.Shoot && controller.buttons[2].pressed)
        {
            player.moveNoLook(stick);
        }
        else
        {
            player.move(stick);
        }
    }

    /// <summary>
    /// Any non-zero right stick fires; gunDelta is the stick direction converted into the player's
    /// local space, so it follows the player's rotation and scale.
    /// </summary>
    void rotationCallback(Vector2 rstick)
    {
        player.Fire(rstick != Vector2.zero);
        player.gunDelta = player.transform.InverseTransformPoint((Vector2)player.transform.position + rstick);
    }

    /// <summary>
    /// Starts firing unless taps are disabled; the matching release in buttonUp always stops fire,
    /// even if taps were disabled in between.
    /// </summary>
    void buttonDown()
    {
        if (!enabledTap) return;

        if (controller.stick.sqrMagnitude < 0.1f)
        {
            var target = findNearestEnemyForShot(player.transform.position,true);
            if (target != null)
            {
                Vector3 dist = target.transform.position - player.transform.position;
            }
        }
        player.beginFire();
    }

    void buttonUp()
    {
        player.endFire();
    }

    /// <summary>
    /// Same firing behaviour as button 0, but the target considered is only a rendered boss.
    /// </summary>
    void button1Down()
    {
        if (!enabledTap) return;

        if (controller.stick.sqrMagnitude < 0.1f)
        {
            GameObject target = (isBossBattle && boss.isRendered) ? boss.gameObject : null;
            if (target != null)
            {
                Vector3 dist = target.transform.position - player.transform.position;
            }
        }

        player.beginFire();
    }

    void button1Up()
    {
        player.endFire();
    }

    void button2Down()
    {

    }

    void button2Up()
    {

    }

    /// <summary>
    /// The skill fires on press and, unlike the fire buttons, is not gated by enabledTap.
    /// </summary>
    void button3Down()
    {
        player.useSkill();

    }

    void button3Up()
    {

    }

    public void updatePowerLevel(int powerlevel)
    {
        canvas.updatePowerLevel(powerlevel);
    }
}
