/*
 * Plays the battle rules in a running stage scene: Play.Battle returns a Stage already fighting,
 * Play.Spawn places prefabs by name, and Play.Wait, Play.Until and Engine.Step advance the game.
 * Each test then checks the player, enemies, items, bullets and UI after set times or conditions.
 * Every test ends by asserting that Engine.errors is empty. Private fields such as
 * Stage.outOfBounds and Enemy.motion are read through reflection where the tests need them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The battle in a stage scene: enemies, kills, items, skills, damage and defeat, and the small
// parts around them, played through the host.
public class CombatTests
{
    [Fact]
    public void TouchingEachItemUsesItAndAnItemLeftAloneGoes()
    {
        var stage = Play.Battle(d => d.lifeLevel = 10);
        var p = stage.player;
        // Spawns the item on the player and waits 0.1 s for the touch to use it.
        Action<string> take = name => { Play.Spawn<DropItem>(name, p.transform.position); Play.Wait(0.1f); };

        take("ItemSoul");
        Assert.Equal(10, stage.coin);
        Assert.Equal("10", Play.Text("SoulNum"));
        p.damage(20f, Vector2.zero);
        take("ItemLife");
        // ItemLife restores a quarter of maxLife: after the 20 damage, life is maxLife − 20 +
        // 0.25·maxLife.
        Assert.Equal(p.maxLife - 20f + p.maxLife * 0.25f, p.getLife(), 3);
        take("ItemPowerUp");
        Assert.Equal(1, p.powerLevel);
        Assert.Equal(1, Play.Data.runPower);
        take("ItemShield");
        // After 0.3 s the shield is up, so the 5-damage hit leaves life where it was.
        Play.Wait(0.3f);
        p.damage(5f, Vector2.zero);
        Assert.Equal(p.maxLife - 20f + p.maxLife * 0.25f, p.getLife(), 3);
        take("ItemSkill");
        Assert.Equal(15, p.gage);
        take("ItemVelocity");
        // The speed item raises maxVelocity to 45 for about 5 s before it falls back to 30.
        Assert.Equal(45f, p.maxVelocity);
        Play.Wait(5f);
        Assert.Equal(30f, p.maxVelocity);
        // Ten ItemChild pickups add one pod and set the counter back to 0 of 10.
        for (int i = 0; i < 10; i++) take("ItemChild");
        Assert.Equal(1, Play.Data.childCount);
        Assert.Equal("0 / 10", Play.Text("ItemNum"));
        // A lost pod's slot goes to the next one: five pods in five slots.
        p.addChild();
        // The hit costs a pod rather than life; after 0.1 s the pod is gone and its slot is free.
        p.damage(1f, Vector2.zero);
        Play.Wait(0.1f);
        for (int i = 0; i < 4; i++) p.addChild();
        // Distinct positions count occupied slots, so two pods on one slot would give fewer than
        // 5.
        Assert.Equal(5, Object.FindObjectsOfType<Transform>().Where(t => t.name == "Pod(Clone)").Select(t => t.position).Distinct().Count());
        take("ItemBullet");
        Assert.Contains(Play.Data.runBullet, Play.Data.unlockedBullets);
        Assert.Same(p.bullet.icon, Play.Get<Image>("BulletIcon").sprite.texture);
        Assert.Equal(Play.Data.runBullet, p.bullet.name);

        var left = Play.Spawn<DropItem>("ItemLife", p.transform.position + new Vector3(30f, 0f, 0f));
        Play.Wait(9.5f);
        // Unity's overloaded == reports a destroyed object as null, so this tells whether the item
        // is still alive.
        Assert.True(left != null);
        // The untouched item is still there at 9.5 s and gone by 10.1 s.
        Play.Wait(0.6f);
        Assert.True(left == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HitsFillTheGaugeAndTheSkillButtonUsesEachSkillWhenFull()
    {
        var stage = Play.Battle(d => d.lifeLevel = 10);
        var p = stage.player;
        var ready = GameObject.Find("SkillSlider").transform.Find("Ready").gameObject;
        // Fills the gauge past any limit with addGageNoLimit, uses the skill through the Skill
        // input, and checks that the gauge and the Ready mark both reset.
        Func<string, Skill> use = name =>
        {
            p.skill = GameManager.Instance.findSkill(name);
            p.addGageNoLimit(p.gageMax - p.gage);
            Assert.True(ready.activeSelf);
            Play.Do("press Skill");
            Play.Do("release Skill");
            Assert.Equal(0, p.gage);
            Assert.False(ready.activeSelf);
            return p.skill;
        };

        // Three calls in the same frame raise the gauge by only 2.
        p.addGage(1); p.addGage(1); p.addGage(1);
        Assert.Equal(2, p.gage);
        // The slider shows the gauge over 50, here 2/50 = 0.04.
        Assert.Equal(2f / 50f, Play.Get<Slider>("SkillSlider").value, 3);
        // With the gauge not full, pressing Skill changes nothing.
        Play.Do("press Skill");
        Play.Do("release Skill");
        Assert.Equal(2, p.gage);

        var shot = Play.Spawn<EnemyBullet>("EnemyBulletNormal", p.transform.position + new Vector3(10f, 0f, 0f));
        var enemy = Play.Spawn<Enemy>("Enemy_EnemyMotionWander", p.transform.position + new Vector3(0f, 20f, 0f));
        // Parented under stage.enemies like the stage's own enemies, so the skill treats it as one
        // of them.
        enemy.transform.SetParent(stage.enemies.transform);
        Play.Wait(0.1f);
        use("SkillImpulse");
        Assert.True(shot == null);
        // The impulse cancels the nearby bullet and takes power·5 from the enemy's 8 life.
        Assert.Equal(8f - p.power * 5f, enemy.getLife(), 3);
        Play.Wait(0.2f);
        // The enemy started 20 units above the player, so a positive y velocity means it was
        // pushed away.
        Assert.True(enemy.getVelocity().y > 5f);
        Object.Destroy(enemy.gameObject);

        int bullets = Object.FindObjectsOfType<Bullet>().Length;
        use("SkillBurst");
        // A burst adds exactly 24 player bullets.
        Assert.Equal(bullets + 24, Object.FindObjectsOfType<Bullet>().Length);
        Play.Wait(2f);
        var fire = use("SkillFire");
        Play.Wait(0.5f);
        // The fire skill is still running 0.5 s after use, with 9 to 12 bullets out, and has
        // stopped by 1.1 s.
        Assert.True(fire.running);
        Assert.InRange(Object.FindObjectsOfType<Bullet>().Length, 9, 12);
        Play.Wait(0.6f);
        Assert.False(fire.running);

        stage.addSoul(50);
        use("SkillGreed");
        Assert.Equal(160, stage.coin);
        p.damage(50f, Vector2.zero);
        use("SkillHealing");
        // Healing restores 30% of maxLife: after 50 damage, life is maxLife − 50 + 0.3·maxLife.
        Assert.Equal(p.maxLife - 50f + p.maxLife * 0.3f, p.getLife(), 3);
        Assert.Equal(1, p.powerLevel);
        use("SkillShield");
        Assert.True(p.shielded);
        Play.Do("axis Horizontal 1");
        Play.Wait(1f);
        Play.Do("axis Horizontal 0");
        // While shielded, a second of full right input takes the player above 40.
        Assert.True(p.getVelocity().magnitude > 40f);
        Play.Wait(3.2f);
        // The shield is gone 4.2 s after it was raised.
        Assert.False(p.shielded);
        var power = use("SkillPower");
        Assert.False(power.running);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HitsTakePodsThenPowerAndOutOfBoundsDeathEndsTheRun()
    {
        // Starts the run with two pods, power 2 and the bomb bullet, so the hits can be followed
        // pod by pod.
        var stage = Play.Battle(d => { d.childCount = 2; d.runPower = 2; d.runBullet = "BulletBomb"; });
        var p = stage.player;
        var deaths = AchievementController.AchieveProperties.First(a => a.PropertyType == EnumAchievePropertyType.DeadCount);
        // deadCount keeps the death count from before the run, so the later check measures exactly
        // one new death.
        int? deadCount = deaths.CurrentCount;
        Action hit = () => { Play.Spawn<EnemyBullet>("EnemyBulletNormal", p.transform.position); Play.Wait(0.1f); };

        // The first hit takes a pod, not power, and tints the player red.
        hit();
        Assert.Equal(1, Play.Data.childCount);
        Assert.Equal(2, p.powerLevel);
        Assert.Equal(Color.red, p.GetComponent<Renderer>().material.color);
        float life = p.getLife();
        hit();
        // A second hit while still red costs no life; 0.2 s later the tint is white again.
        Assert.Equal(life, p.getLife());
        Play.Wait(0.2f);
        Assert.Equal(Color.white, p.GetComponent<Renderer>().material.color);
        // The last pod takes the hit for the power; the next hit takes power.
        hit();
        Assert.Equal((0, 2), (Play.Data.childCount, p.powerLevel));
        Play.Wait(0.2f);
        hit();
        // With no pods left the hit lowers power, and the run's saved power follows it.
        Assert.Equal(1, p.powerLevel);
        Assert.Equal(1, Play.Data.runPower);

        // Out, back in and out again before the warning has faded: it stays.
        Func<bool> outside = () => (bool)typeof(Stage).GetField("outOfBounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(stage);
        Play.Do("axis Horizontal 1");
        Play.Until(outside, 6f);
        Play.Do("axis Horizontal -1");
        Play.Until(() => !outside());
        Play.Do("axis Horizontal 1");
        // Going back out before the warning has faded keeps it on screen, and life drains while
        // outside.
        Play.Until(outside);
        Play.Wait(1f);
        Assert.True(Play.Active("OutOfBoundsWarning"));
        Assert.True(p.getLife() < life - 1f);
        Play.Wait(4f);
        // Staying outside ends the run in Lose and adds one death.
        Assert.Equal(StageState.Lose, stage.state);
        Assert.Equal(deadCount + 1, deaths.CurrentCount);
        // Losing clears the run's bullet to "" and its power to -1.
        Assert.Equal("", Play.Data.runBullet);
        Assert.Equal(-1, Play.Data.runPower);
        Assert.False(Play.Active("OutOfBoundsWarning"));
        Play.Wait(3f);
        Assert.True(Play.Get<Image>("Lose/text").color.a > 0.5f);
        Play.Wait(4f);
        Assert.Equal("WinContinueButton", Play.Selected);
        Play.Relaunch();
        // After a relaunch the saved souls equal the coin the run collected.
        Assert.Equal(stage.coin, Play.Data.souls);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ShotsDamageTintAndKillEnemiesForRewardsAndCancelEnemyBullets()
    {
        var stage = Play.Battle(d => { d.lifeLevel = 10; d.killCount = 7; });
        var p = stage.player;
        // A drop rate of 1 makes every eligible kill drop a power-up.
        stage.PowerUpDropRate = 1;
        var enemy = Play.Spawn<Enemy>("Enemy_EnemyMotionWander", p.transform.position + new Vector3(0f, 25f, 0f));
        enemy.item = Prefabs.Get("ItemShield");
        // The enemy bullet sits between the player and the enemy, so the upward shots cancel it on
        // the way.
        var shot = Play.Spawn<EnemyBullet>("EnemyBulletNormal", p.transform.position + new Vector3(0f, 10f, 0f));
        Play.Do("axis RightVertical 1");
        Play.Until(() => enemy.getLife() < 8f);
        Assert.True(shot == null);
        // One hit takes 1.45 from the enemy's 8 life.
        Assert.Equal(8f - 1.45f, enemy.getLife(), 3);
        Assert.Equal(Color.red, enemy.GetComponent<Renderer>().material.color);
        Assert.Equal(1, p.gage);
        Play.Wait(1f);
        Assert.True(enemy == null);
        // The kill pays 5 coin, counts 1 of 30 defeats, scores points, and raises the saved kill
        // count from 7 to 8.
        Assert.Equal(5, stage.coin);
        Assert.Equal("5", Play.Text("SoulNum"));
        Assert.Equal("1 / 30", Play.Text("DefeatNum"));
        Assert.True(Stage.score > 0);
        Assert.Equal("" + Stage.score, Play.Text("ScoreNum"));
        Assert.Equal(8, Play.Data.killCount);
        // Six hits a reload apart: each counts (a late one opens a new window), and the kill adds
        // deadGage.
        Assert.Equal(6 + 4, p.gage);
        // The kill drops the item the enemy carried, and no power-up.
        Assert.NotNull(Play.Find<ItemShield>());
        Assert.Null(Play.Find<ItemPowerUp>());
        // A boss is hit through its child EnemyHitBox.
        var boss = Play.Spawn<Enemy>("MidBoss_Sea", p.transform.position + new Vector3(0f, 30f, 0f));
        // The boss's life falls below max only if the shots reach it through its hitbox.
        Play.Until(() => boss.getLife() < boss.maxLife);
        Object.Destroy(boss.gameObject);
        Play.Do("axis RightVertical 0");

        // Touching hurts both; the second kill brings a power-up (every kill at this rate).
        float life = p.getLife();
        enemy = Play.Spawn<Enemy>("Enemy_EnemyMotionWander", p.transform.position);
        Play.Wait(0.05f);
        // Touching costs the player 2 life and also hurts the enemy, which dies within 0.3 s.
        Assert.Equal(life - 2f, p.getLife(), 3);
        Assert.True(enemy.getLife() < 8f);
        Play.Wait(0.3f);
        Assert.True(enemy == null);
        Play.Until(() => p.powerLevel == 1, 1f);

        // Two shots that reach a dying enemy in one frame kill it once.
        p.gun = GameManager.Instance.findShot("GunDouble");
        enemy = Play.Spawn<Enemy>("Enemy_EnemyMotionWander", p.transform.position + new Vector3(20f, 0f, 0f));
        Play.Wait(1 / 60f);
        // The enemy is stopped and left with 0.1 life, so either shot would kill it.
        enemy.stop(true);
        enemy.damage(enemy.getLife() - 0.1f);
        int defeats = stage.defeatCount;
        Play.Do("axis RightHorizontal 1");
        Play.Until(() => enemy == null, 1f);
        Assert.Equal(defeats + 1, stage.defeatCount);
        Play.Do("axis RightHorizontal 0");

        // The fixed seed makes the random soul drops repeat from run to run.
        UnityEngine.Random.InitState(3);
        for (int i = 0; i < 20; i++) Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(60f, 0f, 0f)).kill();
        // Twenty kills give between 1 and 8 souls, so not every kill drops one.
        Assert.InRange(Object.FindObjectsOfType<ItemSoul>().Length, 1, 8);
        Assert.Empty(Engine.errors);
    }

    static EnemyMotion MotionOf(Enemy enemy)
    {
        return (EnemyMotion)typeof(Enemy).GetField("motion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(enemy);
    }

    [Fact]
    public void TheGeneratorSendsLevelledWavesUpToItsCapAndGroupsReleaseTeams()
    {
        // Seeding the random generator makes the generator's choice of waves repeat.
        UnityEngine.Random.InitState(1);
        var stage = Play.Battle(d => d.lifeLevel = 40, 4);
        var p = stage.player;
        var gen = stage.enemyGen;
        Play.Until(() => gen.enemies.transform.childCount > 0, 2.5f);
        var wave = gen.enemies.GetComponentsInChildren<Enemy>();
        foreach (var e in wave)
        {
            // Each wave enemy stands between 80 − 10·(count − 1) and 100 units from the player; a
            // wave of 3 allows 60 to 100.
            Assert.InRange(Vector2.Distance(e.transform.position, p.transform.position), 80f - 10f * (wave.Length - 1), 100f);
            Assert.Equal(3f, e.maxLife);
            // An enemy that carries an item has exactly one child object; one without an item has
            // none.
            Assert.Equal(e.item != null, e.transform.childCount == 1);
        }
        // The wave is one of gen.data's entries: its prefab name plus "(Clone)" and its count.
        Assert.Contains(gen.data, d => d.enemy.name + "(Clone)" == wave[0].name && d.count == wave.Length);
        int most = 0;
        // 480 steps at 60 per second make 8 s; the most enemies alive at once is 4, the value
        // passed to Battle.
        for (int i = 0; i < 8 * 60; i++)
        {
            Engine.Step();
            most = Math.Max(most, gen.enemies.transform.childCount);
        }
        Assert.Equal(4, most);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("EnemyBullet"));

        // Kills let out the group's teams: a row that flies straight, then one that loops.
        while (stage.defeatCount < 3) Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(60f, 0f, 0f)).kill();
        Play.Wait(1f);
        // After three defeats Team3 is out: it has no parent and carries the Team tag.
        var team = GameObject.Find("Team3");
        Assert.Null(team.transform.parent);
        Assert.Equal("Team", team.tag);
        var row = team.GetComponentsInChildren<Enemy>();
        foreach (var e in row)
        {
            Assert.Single(e.GetComponents<EnemyTeamMotion>());
            Assert.IsType<EnemyTeamMotionLine>(MotionOf(e));
            // Each member of the row flies almost straight up, with a normalized y above 0.95.
            Assert.True(e.getVelocity().normalized.y > 0.95f);
        }
        // Kills that jump past a team's count in one frame still let it out.
        while (stage.defeatCount < 12) Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(60f, 0f, 0f)).kill();
        Play.Wait(1f);
        // Team10's loop turns its heading by 25 to 35 degrees in 0.5 s.
        var looping = GameObject.Find("Team10").GetComponentInChildren<Enemy>();
        Assert.IsType<EnemyTeamMotionCircle>(MotionOf(looping));
        var heading = looping.getDirection();
        Play.Wait(0.5f);
        Assert.InRange(Vector2.Angle(heading, looping.getDirection()), 25f, 35f);
        Play.Wait(3f);
        // 3 s later the loop and the row's line motions have been replaced.
        Assert.IsNotType<EnemyTeamMotionCircle>(MotionOf(looping));
        Assert.All(row.Where(e => e != null), e => Assert.IsNotType<EnemyTeamMotionLine>(MotionOf(e)));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EachEnemyMotionMovesItsEnemyAndEachEnemyBulletFliesAndHurts()
    {
        var stage = Play.Battle(d => d.lifeLevel = 40);
        var p = stage.player;
        string[] kinds = { "Target", "TargetBack", "TargetWave" };
        // The three enemies stand 60 units from the origin at angles of 0, 0.7 and 1.4 radians.
        var enemies = kinds.Select((k, i) => Play.Spawn<Enemy>("Enemy_EnemyMotion" + k, new Vector3(60f * Mathf.Cos(i * 0.7f), 60f * Mathf.Sin(i * 0.7f), 0f))).ToArray();
        Play.Wait(0.5f);
        // After 0.5 s the Target enemy heads within 3 degrees of straight at the origin.
        Assert.True(Vector2.Angle(enemies[0].getVelocity(), -enemies[0].transform.position) < 3f);
        Play.Wait(0.7f);
        for (int i = 0; i < kinds.Length; i++)
        {
            Assert.True(enemies[i].getVelocity().magnitude > 5f, kinds[i]);
            Assert.True(enemies[i].transform.position.magnitude < 50f, kinds[i]);
        }
        Play.Wait(3f);
        // TargetBack turned away at nearRange; the shooters have fired their own bullets.
        Assert.True(Vector2.Dot(enemies[1].getVelocity(), enemies[1].transform.position) > 0f);
        // Two distinct bullet types in the field means the shooters fired their own bullets.
        Assert.Equal(2, Object.FindObjectsOfType<EnemyBullet>().Select(b => b.GetType()).Distinct().Count());
        foreach (var e in Object.FindObjectsOfType<Enemy>()) Object.Destroy(e.gameObject);

        var tests = new (string, Func<Vector2, bool>)[]
        {
            ("Normal", v => v == new Vector2(10f, 0f)),
            ("Accel", v => v.magnitude > 35f),
            ("Random", v => Mathf.Abs(Vector2.SignedAngle(Vector2.right, v)) <= 12f),
            ("Spin", v => Mathf.Abs(Mathf.Abs(Vector2.SignedAngle(Vector2.right, v)) - 86f) < 2f),
            ("Wave", v => Mathf.Abs(Vector2.SignedAngle(Vector2.right, v)) <= 23f),
            ("Horming", v => Mathf.Abs(Vector2.SignedAngle(Vector2.right, v) - 57f) < 2f),
            ("TargetGravity", v => v.y > 15f),
            ("Stop", v => v.magnitude <= 10f),
            ("StopGo", v => v == Vector2.zero),
            ("Bomb", v => v.magnitude >= 5f && v.magnitude <= 15f && v.y == 0f),
        };
        var below = p.transform.position + new Vector3(0f, -40f, 0f);
        // Every bullet gets the same start, initVelocity(1, (10, 0)), so each predicate measures
        // only what its type does to that velocity after 1 s.
        var shots = tests.Select(t => { var b = Play.Spawn<EnemyBullet>("EnemyBullet" + t.Item1, below); b.initVelocity(1f, new Vector2(10f, 0f)); return b.GetComponent<Rigidbody2D>(); }).ToArray();
        var split = Play.Spawn<EnemyBullet>("EnemyBulletSplit", below);
        split.initVelocity(1f, new Vector2(10f, 0f));
        Play.Wait(1f);
        for (int i = 0; i < tests.Length; i++) Assert.True(tests[i].Item2(shots[i].velocity), tests[i].Item1 + " " + shots[i].velocity);
        Play.Wait(0.6f);
        Assert.True(split == null);
        // 1.6 s after it is spawned, the split bullet has gone and left exactly 6 EnemyBulletSplit
        // bullets.
        Assert.Equal(6, Object.FindObjectsOfType<EnemyBulletSplit>().Length);
        // Index 7 is Stop, at rest by now; index 8 is StopGo, now moving up faster than 20.
        Assert.Equal(Vector2.zero, shots[7].velocity);
        Assert.True(shots[8].velocity.y > 20f);

        // A hit costs the bullet's power; the bomb's also pushes the player away from it.
        foreach (var e in Object.FindObjectsOfType<EnemyBullet>()) Object.Destroy(e.gameObject);
        float life = p.getLife();
        var hit = Play.Spawn<EnemyBullet>("EnemyBulletNormal", p.transform.position);
        Play.Wait(0.3f);
        Assert.True(hit == null);
        // The normal bullet costs 1 life; the bomb, spawned 1 unit to the left, costs 1.5 more and
        // pushes the player to +x.
        Assert.Equal(life - 1f, p.getLife(), 3);
        Play.Spawn<EnemyBullet>("EnemyBulletBomb", p.transform.position - new Vector3(1f, 0f, 0f));
        Play.Wait(0.2f);
        Assert.Equal(life - 2.5f, p.getLife(), 3);
        Assert.True(p.getVelocity().x > 20f, "" + p.getVelocity());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ParticlesComeFromThePoolAndGoBackAndTheFpsLabelCounts()
    {
        Play.Battle();
        Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(30f, 0f, 0f)).kill();
        var pcl = GameObject.Find("Pcl_EnemyDeath(Clone)");
        Assert.True(pcl.GetComponent<ParticleSystem>().isPlaying);
        Play.Wait(1.1f);
        // 1.1 s after the kill the particle object is inactive but still exists, back in the pool.
        Assert.False(pcl.activeSelf);
        Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(0f, 30f, 0f)).kill();
        Assert.True(pcl.activeSelf);
        // The next kill reactivates the same object at the new enemy's position.
        Assert.Equal(new Vector3(0f, 30f, 0f), pcl.transform.position);
        // The label reads the frame rate from a new stage's first frame.
        Play.Load("stageGrass");
        // The label text after its first four characters parses as a frame rate of 59 or 60.
        Assert.InRange(int.Parse(Play.Text("FPSLabel").Substring(4)), 59, 60);
        Assert.Empty(Engine.errors);
    }
}
