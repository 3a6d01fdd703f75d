/*
 * Runs a stage battle end to end through the Play helpers. Each test builds save data and a scene,
 * sends input as text commands to Play.Do, advances game time with Play.Wait, and then reads back
 * objects found by type or name. Shots picks out the live bullets cloned from one prefab. Angle
 * and Round turn a bullet's flight into the short strings that the gun-pattern test compares. The
 * controller test sets GAME_CONTROLLER and clears it again in a finally block so the setting does
 * not carry into later tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle in a stage scene: the stage start, the controls and the shots.
public class BattleTests
{
    /// <summary>
    /// Matches the exact clone name, so only bullets instantiated from that prefab count. It
    /// searches afresh on each call, so call it again after every Wait to see which bullets are
    /// still alive.
    /// </summary>
    static Bullet[] Shots(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Bullet>().Where(b => b.name == name + "(Clone)").ToArray();
    }

    [Fact]
    public void AStageLaysItsMapPlacesTheEquippedPlayerRunsTheIntroThenTheBattle()
    {
        // The later checks pin what this data gives: life level 3 shows as maxLife 25, power level
        // 2 as power 1.9, and childCount 2 as two Pod clones.
        Play.Played(d => { d.lifeLevel = 3; d.powerLevel = 2; d.equippedShot = "GunDouble"; d.equippedSkill = "SkillBurst"; d.runBullet = "BulletLaser"; d.childCount = 2; });
        Play.Load("stageSea");
        var stage = Play.Find<Stage>();
        var player = stage.player;
        // Power is rounded to 4 places because float arithmetic may leave a tail that an exact
        // tuple comparison would reject.
        Assert.Equal((25f, 1.9f), (player.maxLife, (float)Math.Round(player.power, 4)));
        Assert.Equal(("GunDouble", "BulletLaser", "SkillBurst"), (player.gun.name, player.bullet.name, player.skill.name));
        Assert.Equal(new[] { "icon_GunDouble", "icon_BulletLaser", "icon_SkillBurst" },
            new[] { "ShotIcon", "BulletIcon", "SkillIcon" }.Select(n => Play.Get<Image>(n).sprite.texture.name));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Pod(Clone)"));
        Assert.Equal(121, GameObject.Find("MapChips").transform.childCount);
        var pcls = GameObject.Find("MapPcls").transform.Cast<Transform>().ToList();
        // Cast<Transform> works because Transform enumerates its children, here a copy of the
        // child list taken when the enumeration starts.
        Assert.Equal((48, 72), (pcls.Count(t => t.name == "pcl(Clone)"), pcls.Count(t => t.name == "Pcl_OutOfBounds(Clone)")));
        Assert.Equal("1 - 1 Start", Play.Text("GameStartText"));
        Assert.True(Play.Active("Stage1_1(Clone)"));
        var controller = Play.Find<Controller>();
        Assert.Equal((false, 80f), (controller.enabled, Camera.main.orthographicSize));
        // The intro lasts past 4 s. Only after it does the controller switch on and the camera
        // zoom from 80 to 40, while the Battle banner is still hidden until about a second later.
        Play.Wait(4.1f);
        Assert.Equal((true, 40f, StageState.Start), (controller.enabled, Camera.main.orthographicSize, stage.state));
        Assert.False(Play.Active("Battle"));
        Play.Wait(1);
        Assert.Equal((StageState.Battle, true), (stage.state, stage.enemyGen.running));
        Assert.Equal("Battle", Play.Text("Battle"));
    }

    [Fact]
    public void TheSticksMoveAndAimTheMouseAimsAtTheCursorAndTheButtonsFire()
    {
        var player = Play.Battle().player;
        // Holding the stick right for one second must carry the player past x = 10.
        Play.Do("axis Horizontal 1");
        Play.Wait(1);
        Assert.True(player.transform.position.x > 10);
        Play.Do("axis Horizontal 0");
        // Aiming straight up: each bullet must climb at over 70 units a second. While the stick
        // aims, the cursor stays hidden.
        Play.Do("axis RightVertical 1");
        Play.Wait(0.5f);
        Assert.NotEmpty(Shots("BulletNormal"));
        Assert.All(Shots("BulletNormal"), b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.y > 70));
        Assert.False(Cursor.visible);
        Play.Do("axis RightVertical 0");
        // Waiting 1.1 s outlives every BulletNormal shot, so the next check starts with none on
        // screen.
        Play.Wait(1.1f);
        Assert.Empty(Shots("BulletNormal"));
        // With the Screen stub's 1920 by 1080 window, (1500, 540) lies right of centre at
        // mid-height. The button press fires one bullet at once, before any Wait, and it flies
        // along +x.
        Play.Do("mouse 1500 540");
        Play.Do("mousebutton 0 down");
        Assert.Equal((true, "cursorAim"), (Cursor.visible, Cursor.texture.name));
        Assert.True(Shots("BulletNormal").Single().GetComponent<Rigidbody2D>().velocity.x > 70);
        // After release and a wait, the cursor goes back to its plain texture.
        Play.Do("mousebutton 0 up");
        Play.Wait(1.1f);
        Assert.Equal("cursor", Cursor.texture.name);
        // A fire button without an aim fires one volley (a still bullet, the aim being zero): the aim
        // callback turns the fire off again the next frame.
        Play.Do("press Fire2");
        Play.Wait(0.5f);
        Assert.Single(Shots("BulletNormal"));
    }

    [Theory]
    [InlineData("MouseController", "mouse 400 240|mousebutton 0 down", "mousebutton 0 up|mousebutton 1 down")]
    [InlineData("TouchController", "touch 350 240 began", "touch 1500 500 began")]
    [InlineData("TouchController2", "touch 300 240 began|touch 460 240 moved", "touch 1500 500 began")]
    public void TheMouseAndTouchControllersMoveThePlayerAndFire(string controller, string move, string fire)
    {
        // The controller name must be set before Play.Battle builds the scene, because the scene
        // is built with the controller it names.
        Environment.SetEnvironmentVariable("GAME_CONTROLLER", controller);
        try
        {
            var player = Play.Battle().player;
            // The '|'-separated steps are sent one after another with no Wait between them. Only
            // the Wait that follows lets them act.
            foreach (var command in move.Split('|')) Play.Do(command);
            Play.Wait(0.5f);
            Assert.True(player.transform.position.x > 5);
            Assert.Empty(Shots("BulletNormal"));
            foreach (var command in fire.Split('|')) Play.Do(command);
            Play.Wait(0.5f);
            Assert.True(Shots("BulletNormal").Length >= 3);
            // Only TouchController2 gets the extra sliding-finger check.
            if (controller != "TouchController2") return;
            // A finger that lands on the right half and slides onto the left does not move the player.
            Play.Do("touch none");
            Play.Wait(2f);
            var at = player.transform.position;
            Play.Do("touch 1500 500 began");
            Play.Do("touch 700 240 moved");
            Play.Wait(0.5f);
            // The player may drift by less than half a unit.
            Assert.True(Vector2.Distance(at, player.transform.position) < 0.5f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_CONTROLLER", null);
        }
    }

    [Fact]
    public void EachGunFiresItsPatternOfTheBulletAlongTheAim()
    {
        var player = Play.Battle().player;
        // Each pattern entry is "angle/y": the bullet's direction in radians from +x and its world
        // y, both rounded to 2 places and sorted by angle, then y. For example, GunDouble gives
        // two shots straight along +x at y −0.75 and 0.75. GunRandom's angles vary, so any angle
        // within ±0.25 rad prints as "?".
        foreach (var (gun, pattern) in new[] {
            ("GunSingle", "0/0"), ("GunDouble", "0/-0.75 0/0.75"), ("GunTriple", "0/-1.5 0/0 0/1.5"),
            ("GunFiveWay", "0/-2.4 0/-1.2 0/0 0/1.2 0/2.4"), ("GunTwoWay", "-0.15/0 0.15/0"),
            ("GunThreeWay", "-0.35/-0.34 0/0 0.35/0.34"), ("GunRandom", "?/0 ?/0 ?/0 ?/0"),
            ("GunRotary", "-0.05/0"), ("GunCrossRotary", "-0.05/0 0.05/0") })
        {
            player.gun = GameManager.Instance.findShot(gun);
            // Setting the axis fires the first volley at once, so Shots on the next lines sees
            // exactly that volley.
            Play.Do("axis RightHorizontal 1");
            var volley = Shots("BulletNormal").Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
            var shots = Shots("BulletNormal").Select(b => (a: Angle(b), y: b.transform.position.y))
                .OrderBy(s => s.a).ThenBy(s => s.y).Select(s => (gun == "GunRandom" && Mathf.Abs(s.a) <= 0.25f ? "?" : Round(s.a)) + "/" + Round(s.y));
            Assert.Equal(pattern, string.Join(" ", shots));
            // Every bullet's speed must equal the gun's velocity to 3 places, whatever its
            // direction.
            Assert.All(volley, v => Assert.Equal(player.gun.velocity, v.magnitude, 3));
            Play.Do("axis RightHorizontal 0");
            // The volley is waited out so it does not mix into the next gun's count.
            Play.Wait(1.1f);
        }
        // After a power-up and back down, the Three-Way again needs a turn of over 30 degrees.
        player.gun = GameManager.Instance.findShot("GunThreeWay");
        player.PowerUp();
        player.PowerDown();
        Play.Do("axis RightVertical 1");
        Play.Do("axis RightHorizontal 0.53");
        Play.Wait(0.3f);
        Assert.Equal(3, Shots("BulletNormal").Length);
        Play.Do("axis RightVertical 0");
        Play.Do("axis RightHorizontal 0");
        Play.Wait(1.1f);
        // Held, the rotary sweeps out to its angle and back.
        player.gun = GameManager.Instance.findShot("GunRotary");
        Play.Do("axis RightHorizontal 1");
        Play.Wait(1);
        // Sorting by x puts the most recently fired bullet first, since it has flown the least.
        // The check needs the sweep to reach below −0.39 rad and to have come back more than 0.1
        // rad from that extreme.
        var sweep = Shots("BulletNormal").OrderBy(b => b.transform.position.x).Select(b => Angle(b)).ToList();
        Assert.True(sweep.Count >= 11 && sweep.Min() < -0.39f && sweep[0] > sweep.Min() + 0.1f);
    }

    [Fact]
    public void PowerLevelsScaleTheShotsAndThePodsFollowAndFireTheirGun()
    {
        // The checks fix the values this run power gives: shot speed 96, interval 0.12 s, and for
        // each BulletSplit a power of 2.03 and a lifetime of 1.2 s.
        var player = Play.Battle(d => { d.runPower = 2; d.runBullet = "BulletSplit"; d.childCount = 2; }).player;
        Assert.Equal((96f, 0.12f), ((float)Math.Round(player.gun.velocity, 3), (float)Math.Round(player.gun.interval, 3)));
        Play.Do("axis RightHorizontal 1");
        Play.Wait(0.99f);
        var shots = Shots("BulletSplit");
        Assert.Equal(8, shots.Length);
        Assert.All(shots, b => Assert.Equal((96f, 2.03f, 1.2f), ((float)Math.Round(b.GetComponent<Rigidbody2D>().velocity.x, 3), (float)Math.Round(b.power, 3), (float)Math.Round(b.lifetime, 3))));
        // The BulletNormal shots here come from the two pods, four each in the same 0.99 s.
        Assert.Equal(2 * 4, Shots("BulletNormal").Length);
        Play.Do("axis RightHorizontal 0");
        // The player moves up for one second, then stops. After 3 s the pods must have settled
        // within 1 to 3 units of it.
        Play.Do("axis Vertical 1");
        Play.Wait(1);
        Play.Do("axis Vertical 0");
        Play.Wait(3);
        var pods = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Pod(Clone)").ToList();
        Assert.True(player.transform.position.y > 20);
        Assert.All(pods, pod => Assert.InRange(Vector2.Distance(pod.position, player.transform.position), 1f, 3f));
    }

    [Fact]
    public void EachBulletMovesAsItsClassDoesAndDiesAfterItsLifetime()
    {
        var player = Play.Battle().player;
        // An enemy of the program's, kept still and silent, for the homing bullets.
        var target = Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(20f, 20f, 0f));
        Play.Wait(1 / 60f);
        target.stop(true);
        // Uses Vector2's == operator, so each sampled velocity need only be within 1e-5 of (80,
        // 0).
        Func<Vector2[], bool> straight = v => v.All(x => x == new Vector2(80f, 0f));
        // Velocities are sampled once per 1/60 s frame, so v[15] is a quarter second after the
        // shot and v[20] a third of a second. The target sits at y = 20, so homing paths gain y.
        foreach (var (name, moves) in new (string, Func<Vector2[], bool>)[] {
            ("BulletNormal", straight),
            ("BulletAccel", v => v[15].x < 40 && v[15].x > 0 && v.Last().x > 80),
            ("BulletBoomerang", v => v[15].x < 60 && v.Last().x < -30),
            ("BulletHorming", v => v.All(x => Mathf.Abs(x.magnitude - 80f) < 0.01f) && v[20].y > 40),
            ("BulletGravityHorming", v => v.All(x => x.magnitude <= 70.01f) && v[20].y > 20),
            ("BulletSeeker", v => v.Any(x => x == Vector2.zero) && v.SkipWhile(x => x != Vector2.zero).Any(x => x.y > 20)),
            ("BulletWave", v => v.All(x => Mathf.Abs(Mathf.Atan2(x.y, x.x)) <= 0.3f && Mathf.Abs(x.magnitude - 80f) < 0.01f) && v.Select(x => x.y).Distinct().Count() > 10),
            ("BulletRandom", v => v.All(x => Mathf.Abs(Mathf.Atan2(x.y, x.x)) <= 0.15f) && v.Select(x => x.y).Distinct().Count() > 10) })
        {
            player.ChangeBullet(name);
            Play.Do("axis RightHorizontal 1");
            var bullet = Shots(name).Single();
            // A bullet's power is its prefab's power scaled by the player's power, compared to 3
            // places.
            Assert.Equal(Prefabs.Get(name).GetComponent<Bullet>().power * player.power, bullet.power, 3);
            // Samples are one per frame, so the seconds lived are the count over 60. For example,
            // 72 samples give 1.2 s, compared to one decimal.
            float lifetime = bullet.lifetime;
            float life = target.getLife();
            Play.Do("axis RightHorizontal 0");
            var velocities = new System.Collections.Generic.List<Vector2>();
            // The loop ends once the bullet has been destroyed and compares equal to null.
            for (; bullet != null; Play.Wait(1 / 60f)) velocities.Add(bullet.GetComponent<Rigidbody2D>().velocity);
            Assert.True(moves(velocities.ToArray()), name);
            // It dies at the end of its lifetime, or sooner on the enemy it hits.
            if (target.getLife() == life) Assert.Equal(lifetime, velocities.Count / 60f, 1);
            else Assert.True(velocities.Count / 60f < lifetime, name);
        }
    }

    [Fact]
    public void ThePiercingSplittingAndExplodingBulletsActOnTheEnemiesTheyHit()
    {
        var stage = Play.Battle();
        // Two still enemies of the stage's, one in the line of fire and one beside it.
        var enemies = new[] { 0f, 5f }.Select(y => Play.Spawn<Enemy>("Enemy_EnemyMotionWander", new Vector3(20f, y, 0f))).ToArray();
        Play.Wait(1 / 60f);
        foreach (var e in enemies) { e.stop(true); e.transform.SetParent(stage.enemies.transform); }
        // Pressing and releasing in the same step fires exactly one shot. The shot is returned
        // after 0.4 s, by which time it may already be destroyed.
        Func<string, Bullet> fire = name =>
        {
            stage.player.ChangeBullet(name);
            Play.Do("axis RightHorizontal 1");
            Play.Do("axis RightHorizontal 0");
            var shot = Shots(name).Single();
            Play.Wait(0.4f);
            return shot;
        };
        // The laser goes on through the enemy it hurts.
        var laser = fire("BulletLaser");
        Assert.True(laser != null && laser.transform.position.x > 25f);
        // The assertions take 8 as each enemy's starting life.
        Assert.Equal(8f - laser.power, enemies[0].getLife(), 3);
        // The bomb hurts the enemy it hits once, and the one within bombRange as much.
        var bomb = fire("BulletBomb");
        Assert.Equal((8f - laser.power - bomb.power, 8f - bomb.power), (enemies[0].getLife(), enemies[1].getLife()));
        // A split bullet that kills breaks into splitCount copies.
        enemies[0].damage(enemies[0].getLife() - 0.1f);
        // The enemy is first left with 0.1 life, so the split bullet's hit kills it.
        fire("BulletSplit");
        Assert.True(enemies[0] == null);
        // After the kill, three BulletSplit objects remain.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BulletSplit>().Length);
    }

    /// <summary>
    /// The result is in radians, positive counter-clockwise from +x, taken from the bullet's
    /// velocity rather than its facing.
    /// </summary>
    static float Angle(Bullet b)
    {
        return Vector2.SignedAngle(Vector2.right, b.GetComponent<Rigidbody2D>().velocity) * Mathf.Deg2Rad;
    }

    static string Round(float x)
    {
        // Adding 0.0 turns a negative zero into positive zero. For example, −0.001 rounds to −0.0,
        // which would print as "-0" and now prints as "0".
        return (Math.Round(x, 2) + 0.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
