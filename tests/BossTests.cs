/*
 * Drives whole stage scenes through the Play and Engine helpers, from the boss's arrival to the
 * result panel, the story scenes, pause and the ending. Enter writes the starting save data, sets
 * the static stage and sub-stage numbers, then loads the scene and returns its Stage. ToBoss then
 * counts kills until the boss appears. Saved reads the save file, so comparing it with Play.Data
 * separates what is held in memory from what was written to disk. The tests rely on statics such
 * as Stage.stageNumber, Stage.score and StoryData's fields, so each test sets the ones it depends
 * on before loading a scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The boss fight, the stage clear, the result panel, the story scenes, pause and the ending, played
// through the host's stage scenes.
public class BossTests
{
    /// <summary>
    /// Deserializes Play.SaveFile on each access, so every use sees the file as it stands at that
    /// moment rather than a copy taken earlier.
    /// </summary>
    static GameData Saved => SerializeUtil.Load<GameData>(Play.SaveFile);

    // A stage scene at stage-sub, as the stage select or a story scene would load it.
    static Stage Enter(string scene, int stage, int sub, Action<GameData> setUp = null)
    {
        // setUp runs after the lifeLevel default, so a test's own values override it.
        Play.Played(d => { d.lifeLevel = 100; setUp?.Invoke(d); });
        // The statics are set before the load so the scene finds them when it starts, as it would
        // after the stage select.
        Stage.stageNumber = stage;
        Stage.subStageNumber = sub;
        Play.Load(scene);
        return Play.Find<Stage>();
    }

    // Past the intro and in Battle, then bossDefeatCount kills: the next frame brings the boss.
    static Boss ToBoss(Stage stage)
    {
        // After the wait, countDefeat(0) raises defeatCount one kill at a time without adding coin
        // until it reaches bossDefeatCount; the argument is coin, as countDefeat(40) in the result
        // test shows by adding 40 souls.
        Play.Wait(5.5f);
        while (stage.defeatCount < stage.bossDefeatCount) stage.countDefeat(0);
        Engine.Step();
        return (Boss)stage.boss;
    }

    /// <summary>
    /// Both positions convert to Vector2, so z is dropped and only the planar distance counts.
    /// </summary>
    static float Distance(Component a, Component b) => Vector2.Distance(a.transform.position, b.transform.position);

    [Fact]
    public void TheKillCountBringsTheMidBossWithItsWarningAndItsStateFollowsItsDistance()
    {
        // Stage 3, sub-stage 0 of the Mine scene brings the mid-boss rather than a Boss_ prefab.
        var stage = Enter("stageMine", 3, 0);
        var boss = ToBoss(stage);
        Assert.Equal(StageState.BossBattle, stage.state);
        Assert.Equal("MidBoss_Mine(Clone)", boss.name);
        Assert.InRange(Distance(boss, stage.player), 69.5f, 70.5f);
        // setBossLevel at level 0 + 3·2: life 120·(1+0.45·6)·0.5, coin 150·(1+0.2·6), power 2·(1+0.45·6).
        Assert.Equal((222f, 330, 7.4f), ((float)Math.Round(boss.maxLife, 3), boss.coin, (float)Math.Round(boss.power, 3)));
        Assert.Equal("Mine Wyvern", Play.Text("BossName"));
        Assert.True(Play.Active("BossLifeSlider") && Play.Active("BossWarning"));
        // Single fails unless exactly one audio source holds the warning clip.
        var warning = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == stage.seWarning);
        Assert.True(warning.isPlaying);
        // 3.1 s later the warning sound has stopped, the enemy generator is no longer running and
        // the music has switched to the mid-boss track.
        Play.Wait(3.1f);
        Assert.False(warning.isPlaying || stage.enemyGen.running);
        Assert.Same(GameSound.Instance.bgmMidBoss, GameSound.Instance.GetComponent<AudioSource>().clip);

        // Beyond attackRange every state ends in Approach, at Approach's speed; close by it picks another.
        boss.transform.position = stage.player.transform.position + new Vector3(300f, 0f, 0f);
        Play.Wait(5.7f);
        Assert.Equal(BossState.Approach, boss.state);
        // The 0.01 margin over 25 absorbs float rounding in the velocity's magnitude.
        Assert.InRange(boss.getVelocity().magnitude, 20f, 25.01f);
        boss.transform.position = stage.player.transform.position + new Vector3(20f, 0f, 0f);
        Play.Wait(1.6f);
        Assert.NotEqual(BossState.Approach, boss.state);

        // Single requires exactly one Boss besides the fight's own, so pressing K must add exactly
        // one, placed 4 to 6 units from the player.
        Play.Do("press K");
        var spawned = UnityEngine.Object.FindObjectsOfType<Boss>().Single(b => b != boss);
        Assert.StartsWith("Boss_", spawned.name);
        Assert.InRange(Distance(spawned, stage.player), 4f, 6f);
    }

    // Each boss at 22 units, facing the player, force and speed cleared, in each state: which way it
    // first moves (+ in, - out, o around, s still) and how many bullets its first volley has.
    [Fact]
    public void EachBossMovesAndFiresInEachStateAsItsMotionAndGunSay()
    {
        // The order here is the order of the entries in each expected string: five moves, then
        // four volley counts, because Approach adds no volley.
        var states = new[] { BossState.Approach, BossState.Shot0, BossState.Shot1, BossState.Attack, BossState.Escape };
        var expected = new Dictionary<string, string>
        {
            ["Sea"] = "+ s - + - | 6 6 6 6",         // EnemyGunBossLaser
            ["Grass"] = "+ o s s - | 3 18 0 0",      // Attack aims for 1 s before the dash
            ["Desert"] = "+ o s + - | 4 9 1 0",
            ["Mine"] = "+ s s + - | 5 9 2 1",        // EnemyGunBossBlueMine
            ["BlueMine"] = "+ s s + - | 5 9 2 1",
            ["Snow"] = "+ s s + - | 6 6 0 0",        // EnemyGunBossLaser; no Attack or Escape bullet
            ["Hell"] = "+ s s s s | 5 3 3 9",
        };
        string[] scenes = { "Sea", "Grass", "Desert", "Mine", "BlueMine", "Snow", "Hell" };
        for (int n = 0; n < scenes.Length; n++)
        {
            // Scene index n doubles as the stage number, always at sub-stage 1.
            var stage = Enter("stage" + scenes[n], n, 1);
            Engine.Step();
            // One step lets the scene start; toBossBattleState then brings the boss without any
            // kills being counted.
            stage.toBossBattleState();
            var boss = (Boss)stage.boss;
            Vector3 playerPosition = stage.player.transform.position;
            var moves = new List<string>();
            var volleys = new List<string>();
            foreach (var state in states)
            {
                // Earlier volleys go, so no Split bullet bursts into this one's count.
                var seen = new HashSet<EnemyBullet>(UnityEngine.Object.FindObjectsOfType<EnemyBullet>());
                foreach (var b in seen) UnityEngine.Object.Destroy(b.gameObject);
                boss.changeBossState(state);
                boss.transform.position = playerPosition + new Vector3(22f, 0f, 0f);
                boss.resetDirection(Vector2.left);
                boss.resetForce();
                Engine.Step();  // spends the force the last state queued for the physics step
                // The velocity is cleared only after that step, so the state's own motion from
                // frame 2 on is all that is measured.
                boss.resetVelocity();
                int volley = 0;
                // Approach runs only to frame 12, where its move is read; the other states run
                // until their first volley appears or frame 100 passes, in which case 0 is
                // recorded.
                for (int frame = 2; frame <= (state == BossState.Approach ? 12 : 100) && volley == 0; frame++)
                {
                    Engine.Step();
                    if (frame == 12)
                    {
                        Vector2 v = boss.getVelocity();
                        // inward is the cosine between the velocity and the direction from the
                        // boss to where the player was. For a boss at +22 on x moving left it is
                        // 1, giving "+"; moving straight up gives 0, which falls inside ±0.3 and
                        // gives "o".
                        float inward = Vector2.Dot(v.normalized, ((Vector2)(playerPosition - boss.transform.position)).normalized);
                        moves.Add(v.magnitude < 0.5f ? "s" : inward > 0.3f ? "+" : inward < -0.3f ? "-" : "o");
                    }
                    // HashSet.Add returns true only for bullets not already in seen, so fresh
                    // holds just this step's new bullets, and they join seen for the next step.
                    var fresh = UnityEngine.Object.FindObjectsOfType<EnemyBullet>().Where(b => seen.Add(b)).ToList();
                    volley = fresh.Count;
                    // The Desert boss lays its line of still bullets 25 units ahead of the player.
                    if (n == 2 && state == BossState.Attack && volley > 0) Assert.InRange(Vector2.Distance(fresh[0].transform.position, stage.player.transform.position), 24f, 26f);
                }
                if (state != BossState.Approach) volleys.Add("" + volley);
            }
            // Prefixing the scene name makes a failed comparison show which boss differed.
            Assert.Equal(scenes[n] + ": " + expected[scenes[n]], scenes[n] + ": " + string.Join(" ", moves) + " | " + string.Join(" ", volleys));
        }
    }

    [Fact]
    public void TheBossDownClearsTheFieldRaisesTheFurthestStageAndOpensTheResult()
    {
        var stage = Enter("stageSea", 0, 1);
        // This wait comes on top of ToBoss's own 5.5 s, so the fight starts with enemies and teams
        // already in the field.
        Play.Wait(4f);
        var boss = ToBoss(stage);
        Play.Wait(0.1f);  // the group lets out the teams whose counts the kills jumped past
        // Waits up to 10 s for anything to fire, so there are bullets for the boss's defeat to
        // clear.
        Play.Until(() => GameObject.FindGameObjectsWithTag("EnemyBullet").Length > 0, 10f);
        Assert.True(stage.enemies.transform.childCount > 0 && GameObject.FindGameObjectsWithTag("Team").Length > 0);
        int souls = UnityEngine.Object.FindObjectsOfType<ItemSoul>().Length;
        // Damage equal to the remaining life downs the boss in one call, and its 12 souls appear
        // at once.
        boss.damage(boss.getLife());
        Assert.Equal(souls + 12, UnityEngine.Object.FindObjectsOfType<ItemSoul>().Length);
        // The bullets, teams and enemies are checked only after a step, where the clearing shows.
        Engine.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Team"));
        Assert.Equal((0, false, StageState.Win), (stage.enemies.transform.childCount, boss.gameObject.activeSelf, stage.state));
        // Clearing stage 0 leaves 1 in the saved stages and sets firstNewStage.
        Assert.Equal((1, true), (Saved.stages, Saved.firstNewStage));
        Assert.True(AchievementController.IsUnlocked("stageSea_boss"));
        Play.Wait(3.1f);
        Assert.True(Play.Active("Win"));
        // The banner has scrolled in to the middle of the screen.
        Play.Wait(1.5f);
        Assert.Equal(0f, Play.Get<RectTransform>("Win").anchoredPosition.x + Play.Get<RectTransform>("Win/text").anchoredPosition.x, 1);
        Play.Wait(6.5f);
        // 3.1 + 1.5 + 6.5 = 11.1 s after the kill the stage has reached Result.
        Assert.Equal(StageState.Result, stage.state);
        Assert.True(Play.Active("WinNextButton"));
        Assert.False(Play.Active("WinContinueButton"));
    }

    [Fact]
    public void AVolleyThatDownsTheBossClearsTheStageAndBanksItsCoinOnce()
    {
        // GunFiveWay fires several bullets per shot, so more than one can reach the nearly dead
        // boss together.
        var stage = Enter("stageSea", 0, 0, d => { d.souls = 1000; d.equippedShot = "GunFiveWay"; });
        var boss = ToBoss(stage);
        Engine.Step();  // the boss's Start sets its life
        // 0.01 life is left so that the first bullet to land downs the boss.
        boss.damage(boss.getLife() - 0.01f);
        // Placed 15 units to the right, the boss is in the line of the right stick, held for 0.5
        // s.
        boss.transform.position = stage.player.transform.position + new Vector3(15f, 0f, 0f);
        Play.Do("axis RightHorizontal 1");
        Play.Wait(0.5f);
        Play.Do("axis RightHorizontal 0");
        Assert.False(boss.gameObject.activeSelf);
        Play.Wait(12f);
        Assert.Equal(StageState.Result, stage.state);
        Assert.Equal("" + stage.coin, Play.Text("ResultPanel/Soul/SoulNum"));
        // Souls rise by stage.coin exactly once, in memory and on disk; banking twice would show
        // 1000 + 2·coin.
        Assert.Equal((1000 + stage.coin, 1000 + stage.coin), (Play.Data.souls, Saved.souls));
    }

    [Fact]
    public void TheResultBanksTheCoinAndItsButtonsLeadOn()
    {
        // Each tuple gives the sub-stage, the button clicked and the scene that click should open.
        foreach (var (sub, button, scene) in new[] {
            (0, "WinNextButton", "story_boss2"), (1, "WinNextButton", "story2"), (0, "WinTitleButton", "title"),
            (1, "WinContinueButton", "stageDesert") })
        {
            var stage = Enter("stageDesert", 2, sub, d => d.souls = 100);
            stage.countDefeat(40);
            // Only the Continue case calls showResult(false); the other cases expect the panel
            // that showResult(true) builds.
            stage.showResult(button != "WinContinueButton");
            // 100 starting souls plus the 40 coin give 140, both in memory and in the saved file,
            // before any button is clicked.
            Assert.Equal((140, 140), (Play.Data.souls, Saved.souls));
            Assert.Equal(("" + Stage.score, "40", "140"), (Play.Text("ResultPanel/Score/ScoreNum"), Play.Text("ResultPanel/Soul/SoulNum"), Play.Text("TotalSoul/SoulNum")));
            Assert.NotEmpty(Play.Text("HintText"));
            Play.Do("click " + button);
            Play.Wait(1.5f);
            Assert.Equal(scene, Play.Scene);
            // From sub-stage 0, Next goes through story_boss2 with StoryData set to lead to stage
            // 2's boss; from sub-stage 1 it goes through story2 to the stage select.
            if (sub == 0 && button == "WinNextButton") Assert.Equal((StoryData.NextScene.Boss, 2), (StoryData.nextScene, StoryData.stageNumber));
            if (sub == 1 && button == "WinNextButton") Assert.Equal(StoryData.NextScene.StageSelect, StoryData.nextScene);
        }
        // Retry keeps the banked souls and restarts the same sub-stage.
        Assert.Equal((140, 140, 2, 1), (Play.Data.souls, Saved.souls, Stage.stageNumber, Stage.subStageNumber));
        // The upgrade panel opens over the result, and its TitleButton only closes it, leaving the
        // result panel and the result music.
        Enter("stageDesert", 2, 0).showResult(true);
        Play.Do("click UpgradeButton");
        Assert.True(Play.Active("WinUpgradePanel"));
        Play.Do("click WinUpgradePanel/TitleButton");
        Assert.False(Play.Active("WinUpgradePanel"));
        Assert.True(Play.Active("ResultPanel"));
        Assert.Same(GameSound.Instance.bgmResult, GameSound.Instance.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void AStorySceneGoesOnWhereStoryDataSaysOnSubmitOrAClick()
    {
        foreach (var (story, next, input, scene) in new[] {
            ("story4", StoryData.NextScene.StageSelect, "mousebutton 0 down", "stageSelect"),
            ("story2", StoryData.NextScene.Replay, "press Submit", "replay"),
            ("story_boss4", StoryData.NextScene.Boss, "press Submit", "stageBlueMine") })
        {
            Play.Played();
            // The statics are set before the story scene loads; the scene then leaves to the
            // destination nextScene names, with the Boss case opening stage 4's scene.
            StoryData.nextScene = next;
            StoryData.stageNumber = 4;
            Play.Load(story);
            Assert.Equal(story, Play.Scene);
            Play.Do(input);
            Play.Wait(1);
            Assert.Equal(scene, Play.Scene);
        }
        // After the three stories, Stage is left at stage 4, sub-stage 1.
        Assert.Equal((4, 1), (Stage.stageNumber, Stage.subStageNumber));
    }

    [Fact]
    public void PauseStopsTimeListsTheUnlockedLoadoutRefusesChangesAndAsksBeforeTheTitle()
    {
        var stage = Enter("stageSea", 0, 0);
        Play.Wait(5.5f);
        var controller = Play.Find<Controller>();
        Play.Do("click PauseButton");
        // Pausing sets the time scale to 0 and disables the Controller, and the panel opens with
        // ShowShot selected.
        Assert.Equal((0f, false, true), (Time.timeScale, controller.enabled, Play.Active("PausePanel")));
        Assert.Equal("ShowShot", Play.Selected);
        var content = GameObject.Find("EquipScrollView/Viewport/Content").transform;
        // One shot, three bullets and one skill are listed under the three nodes of the scroll
        // view.
        Assert.Equal((1, 3, 1), (content.Find("ShotNode").childCount, content.Find("BulletNode").childCount, content.Find("SkillNode").childCount));
        Play.Do("click ShowBullet");
        // changeBullet is called on the second bullet button directly, and while paused both the
        // player's bullet and the saved choice stay BulletNormal.
        content.Find("BulletNode").GetChild(1).GetComponent<ChangeBulletButton>().changeBullet();
        Assert.Equal(("BulletNormal", "BulletNormal"), (stage.player.bullet.name, Play.Data.equippedBullet));
        Play.Do("press Pause");
        Assert.Equal((1f, true, false), (Time.timeScale, controller.enabled, Play.Active("PausePanel")));
        // Pause is released before it is pressed again, so the second press registers as a fresh
        // press that reopens the panel.
        Play.Do("release Pause");
        Play.Do("press Pause");
        Play.Do("click TitleButton");
        Assert.True(Play.Active("YesNoDialog"));
        Assert.Equal("No", Play.Selected);
        // Souls set just before Yes appear in the saved file once the title loads, showing that
        // leaving through the dialog writes the data.
        Play.Data.souls = 7;
        Play.Do("click Yes");
        Play.Wait(1);
        Assert.Equal(("title", 7), (Play.Scene, Saved.souls));
    }

    [Fact]
    public void TheLastBossOfHellPlaysTheEndingThenTheLastStory()
    {
        // Stage 6, sub-stage 1 of Hell, with the save already at 6 stages.
        var stage = Enter("stageHell", 6, 1, d => d.stages = 6);
        var boss = ToBoss(stage);
        // nextScene is set to Boss first, so reaching story6 with StageSelect shows that the
        // ending set it.
        StoryData.nextScene = StoryData.NextScene.Boss;
        boss.damage(boss.getLife());
        Assert.True(AchievementController.IsUnlocked("GameFinish"));
        Play.Wait(3.1f);
        Assert.Equal((StageState.Ending, true, false), (stage.state, Play.Active("EndingPanel"), Play.Active("Win")));
        Play.Wait(4f);
        Assert.True(Play.Active("BossEnding/boss"));
        Assert.Same(GameSound.Instance.bgmEnding, GameSound.Instance.GetComponent<AudioSource>().clip);
        Play.Wait(6.5f);
        Assert.True(Play.Active("BossEnding") && !Play.Active("BossEnding/boss"));
        // Souls set partway through the ending reach the saved file along with the stage count of
        // 7, 23.1 s after the kill.
        Play.Data.souls = 7;
        Play.Wait(9.5f);
        Assert.Equal(("story6", StoryData.NextScene.StageSelect), (Play.Scene, StoryData.nextScene));
        Assert.Equal((7, 7), (Saved.stages, Saved.souls));
    }
}
