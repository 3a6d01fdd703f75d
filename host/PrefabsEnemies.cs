// Enemy prefabs: enemy bullets, the enemies the generator spawns (one per EnemyMotion kind), the
// bosses and mid-bosses of each stage, and the enemy groups that Sys_EnemyGroup names.
// Enemy values are the prefab's base: EnemyGenerator scales them with Enemy.setLevel (life x0.375
// at level 0) and the Stage with setBossLevel; team enemies are not scaled.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// The order of this list matters. BuildEnemyGroups picks kinds by index modulo its length, 9,
    /// and BuildEnemies names each prefab "Enemy_" plus the kind.
    /// </summary>
    static readonly string[] motionKinds = {
        "EnemyMotionTarget", "EnemyMotionTargetBack", "EnemyMotionTargetLine", "EnemyMotionTargetLineBack",
        "EnemyMotionTargetSpiral", "EnemyMotionTargetWave", "EnemyMotionWander", "EnemyMotionWanderShot",
        "EnemyMotionStopGoShot",
    };

    /// <summary>
    /// MakeBoss indexes this list with stage numbers 0 to 6 to build the prefab names, for example
    /// "Boss_Sea" or "MidBoss_Hell".
    /// </summary>
    public static readonly string[] stageNames = { "Sea", "Grass", "Desert", "Mine", "BlueMine", "Snow", "Hell" };

    static T MakeEnemyBullet<T>(string name, float power, float lifetime) where T : EnemyBullet
    {
        // Every enemy bullet has the EnemyBullet tag, a trigger radius of 0.8 and no drag.
        var go = Body(name, "EnemyBullet", 0.8f);
        var bullet = go.AddComponent<T>();
        bullet.power = power;
        bullet.lifetime = lifetime;
        // Get throws when a name is not registered, so BuildParticles must run before
        // BuildEnemyBullets, as it does in Register.
        bullet.pclExplode = Get("Pcl_EnemyBulletExplode");
        bullet.seExplode = Blank.Clip("seExplode_" + name);
        Keep(go);
        // Returning the typed component lets each caller set that bullet's own fields on the same
        // line.
        return bullet;
    }

    static void BuildEnemyBullets()
    {
        MakeEnemyBullet<EnemyBulletNormal>("EnemyBulletNormal", 1f, 3f);
        MakeEnemyBullet<EnemyBulletAccel>("EnemyBulletAccel", 1f, 3f).force = 30f;
        // The bomb hits harder (1.5) and lives shorter (2 s) than the base bullets, which use 1
        // and 3 s.
        var bomb = MakeEnemyBullet<EnemyBulletBomb>("EnemyBulletBomb", 1.5f, 2f);
        bomb.radius = 6f;
        bomb.velocityRandom = 5f;
        bomb.lifetimeRandom = 0.5f;
        bomb.explodeAcc = 300f;
        bomb.explodeAccTime = 0.2f;
        var bossGravity = MakeEnemyBullet<EnemyBulletBossGravity>("EnemyBulletBossGravity", 1f, 4f);
        bossGravity.gravity = 30f;
        bossGravity.maxVelocity = 25f;
        MakeEnemyBullet<EnemyBulletHorming>("EnemyBulletHorming", 1f, 3f).angVelocity = 1f;
        MakeEnemyBullet<EnemyBulletRandom>("EnemyBulletRandom", 1f, 3f).angle = 0.2f;
        var spin = MakeEnemyBullet<EnemyBulletSpin>("EnemyBulletSpin", 1f, 3f);
        spin.randomSpin = true;
        spin.angVelocity = 1.5f;
        // The split bullet has the shortest lifetime here, 1.5 s, with six pieces.
        var split = MakeEnemyBullet<EnemyBulletSplit>("EnemyBulletSplit", 1f, 1.5f);
        split.splitCount = 6;
        split.minLifeTime = 0.5f;
        split.lifeFactor = 0.5f;
        var stop = MakeEnemyBullet<EnemyBulletStop>("EnemyBulletStop", 1f, 4f);
        stop.stopForce = 40f;
        stop.stopTimeMin = 0.3f;
        stop.stopTimeMax = 1f;
        var stopGo = MakeEnemyBullet<EnemyBulletStopGo>("EnemyBulletStopGo", 1f, 5f);
        stopGo.stopTime = 0.5f;
        stopGo.goTime = 0.8f;
        stopGo.velocity = 25f;
        stopGo.searchRange = 60f;
        var targetGravity = MakeEnemyBullet<EnemyBulletTargetGravity>("EnemyBulletTargetGravity", 1f, 4f);
        targetGravity.gravity = 25f;
        targetGravity.maxVelocity = 25f;
        var wave = MakeEnemyBullet<EnemyBulletWave>("EnemyBulletWave", 1f, 3f);
        wave.angVelocity = 8f;
        wave.waveAngle = 0.8f;
    }

    /// <summary>
    /// An enemy whose kind is one of motionKinds: the motion with its values, its bullet and pace.
    /// </summary>
    static GameObject MakeEnemy(string name, string kind, float maxLife, int coin)
    {
        // Enemies are tagged Enemy, with a trigger radius of 2.5 and a drag of 1.
        var go = Body(name, "Enemy", 2.5f, 1f);
        go.AddComponent<Animator>();
        var enemy = go.AddComponent<Enemy>();
        enemy.maxLife = maxLife;
        enemy.power = 2f;
        enemy.coin = coin;
        enemy.maxVelocity = 14f;
        enemy.maxAngVelocity = 3f;
        enemy.moveAcc = 40f;
        // The gun sits 2.5 units up, at the edge of the collider radius.
        enemy.gunDelta = new Vector2(0f, 2.5f);
        enemy.attackRange = 30f;
        enemy.damagedColor = Color.red;
        enemy.pclDeath = Get("Pcl_EnemyDeath");
        var gun = go.AddComponent<EnemyGun>();
        // These are the base values. The cases below override maxVelocity, gun.interval and the
        // bullet for their kind.
        gun.interval = 2.5f;
        gun.velocity = 25f;
        // EnemyMotionTarget keeps this default bullet. There is no default case, so an unknown
        // kind gets no motion component but still has its gun and this bullet.
        string bullet = "EnemyBulletNormal";
        // Both wander kinds share this box, from -80 to 80 on each axis.
        var aabbMin = new Vector2(-80f, -80f);
        var aabbMax = new Vector2(80f, 80f);
        switch (kind)
        {
            case "EnemyMotionTarget":
                go.AddComponent<EnemyMotionTarget>();
                break;
            case "EnemyMotionTargetBack":
                var back = go.AddComponent<EnemyMotionTargetBack>();
                back.nearRange = 15f;
                back.farRange = 35f;
                back.angle = 2f;
                enemy.maxVelocity = 16f;
                gun.interval = 2f;
                break;
            case "EnemyMotionTargetLine":
                go.AddComponent<EnemyMotionTargetLine>().interval = 2f;
                enemy.maxVelocity = 18f;
                bullet = "EnemyBulletAccel";
                break;
            case "EnemyMotionTargetLineBack":
                var lineBack = go.AddComponent<EnemyMotionTargetLineBack>();
                lineBack.interval = 1f;
                lineBack.nearRange = 15f;
                lineBack.farRange = 35f;
                lineBack.angle = 0.8f;
                enemy.maxVelocity = 16f;
                bullet = "EnemyBulletRandom";
                gun.interval = 2f;
                break;
            case "EnemyMotionTargetSpiral":
                var spiral = go.AddComponent<EnemyMotionTargetSpiral>();
                spiral.nearRange = 20f;
                spiral.farRange = 40f;
                spiral.angle = 1f;
                bullet = "EnemyBulletSpin";
                gun.interval = 2f;
                break;
            case "EnemyMotionTargetWave":
                var wave = go.AddComponent<EnemyMotionTargetWave>();
                wave.angVelocity = 3f;
                wave.waveAngle = 1.2f;
                bullet = "EnemyBulletWave";
                break;
            case "EnemyMotionWander":
                var wander = go.AddComponent<EnemyMotionWander>();
                wander.minAabb = aabbMin;
                wander.maxAabb = aabbMax;
                wander.interval = 3f;
                enemy.maxVelocity = 10f;
                bullet = "EnemyBulletHorming";
                gun.interval = 3f;
                break;
            case "EnemyMotionWanderShot":
                var wanderShot = go.AddComponent<EnemyMotionWanderShot>();
                wanderShot.minAabb = aabbMin;
                wanderShot.maxAabb = aabbMax;
                wanderShot.minRadius = 20f;
                wanderShot.maxRadius = 35f;
                wanderShot.fix = true;
                wanderShot.interval = 3f;
                enemy.maxVelocity = 12f;
                bullet = "EnemyBulletSplit";
                break;
            case "EnemyMotionStopGoShot":
                var stopGo = go.AddComponent<EnemyMotionStopGoShot>();
                stopGo.stopTime = 1f;
                stopGo.moveTime = 1.5f;
                stopGo.range = 40f;
                stopGo.stopForce = 60f;
                stopGo.minAngle = 0.2f;
                stopGo.maxAngle = 0.8f;
                stopGo.lookInMove = true;
                enemy.maxVelocity = 18f;
                bullet = "EnemyBulletStopGo";
                gun.interval = 2f;
                break;
        }
        // The bullet is looked up last, after the switch has chosen it. This needs
        // BuildEnemyBullets to have run first, for BuildEnemies and for the team enemies alike.
        enemy.bullet = Get(bullet);
        return go;
    }

    static void BuildEnemies()
    {
        foreach (var kind in motionKinds)
        {
            // This makes nine registered enemies, each with life 8 and coin 5. The team enemies
            // made in Team use life 3 and coin 3 and are not registered.
            Keep(MakeEnemy("Enemy_" + kind, kind, 8f, 5));
        }
    }

    /// <summary>
    /// A boss (or mid-boss) of a stage with its motion and gun; the bullets are per state, after
    /// Approach (which never fires): Shot0, Shot1, Attack, Escape; null is silent.
    /// </summary>
    static TMotion MakeBoss<TMotion, TGun>(int stage, bool mid, string shot0, string shot1, string attack, string escape)
        where TMotion : EnemyMotionBoss where TGun : EnemyGunBoss
    {
        // displayNames differs from stageNames only in "Blue Mine". It gives names such as "Blue
        // Mine Dragon", or "Blue Mine Wyvern" for the mid-boss.
        string[] displayNames = { "Sea", "Grass", "Desert", "Mine", "Blue Mine", "Snow", "Hell" };
        // Mid-bosses get radius 5 and bosses radius 7. The same value is used for the hit box and
        // the gun offset below.
        var go = Body((mid ? "MidBoss_" : "Boss_") + stageNames[stage], "Enemy", mid ? 5f : 7f, 1f);
        // The body is a child EnemyHitBox: shots hit its parent Enemy, touches reach it through the rigidbody.
        var hitBox = new GameObject("HitBox");
        hitBox.tag = "EnemyHitBox";
        hitBox.transform.SetParent(go.transform, false);
        var box = hitBox.AddComponent<CircleCollider2D>();
        box.isTrigger = true;
        box.radius = mid ? 5f : 7f;
        // This removes the collider that Body added, so the child HitBox holds the boss's only
        // collider. DestroyImmediate removes it at once, whereas Destroy waits until the end of
        // the frame.
        Object.DestroyImmediate(go.GetComponent<CircleCollider2D>());
        go.AddComponent<Animator>();
        var boss = go.AddComponent<Boss>();
        boss.bossName = displayNames[stage] + (mid ? " Wyvern" : " Dragon");
        boss.maxLife = mid ? 120f : 200f;
        boss.power = mid ? 2f : 3f;
        boss.coin = mid ? 150 : 300;
        boss.maxVelocity = 25f;
        boss.maxAngVelocity = 2f;
        boss.moveAcc = 60f;
        boss.gunDelta = new Vector2(0f, mid ? 5f : 7f);
        boss.attackRange = mid ? 45f : 50f;
        boss.damagedColor = Color.red;
        boss.pclDeath = Get("Pcl_BossDeath");
        // boss.bullet is the Shot0 bullet, which GunData below also uses for Shot0.
        boss.bullet = Get(shot0);
        boss.startState = BossState.Approach;
        // There are five entries: one for Approach, then one each for Shot0, Shot1, Attack and
        // Escape. gun.data below keeps the same order.
        boss.stateArgs = new[] {
            new BossStateArgs { velocity = 25f, acc = 60f, time = 1.5f },
            new BossStateArgs { velocity = 12f, acc = 40f, time = 3f },
            new BossStateArgs { velocity = 12f, acc = 40f, time = 3f },
            new BossStateArgs { velocity = 30f, acc = 80f, time = 4f },
            new BossStateArgs { velocity = 20f, acc = 60f, time = 2f },
        };
        var motion = go.AddComponent<TMotion>();
        var gun = go.AddComponent<TGun>();
        gun.interval = 1f;
        gun.velocity = 20f;
        // Mid-bosses multiply each firing interval by 1.3. A mid-boss's Shot0 fires every 0.7 ×
        // 1.3 = 0.91 s instead of 0.7 s. The Approach entry stays at 1 and has no bullet.
        float pace = mid ? 1.3f : 1f;
        gun.data = new[] {
            GunData(1f, 0f, 1f, null),
            GunData(0.7f * pace, 25f, 0.5f, shot0),
            GunData(1.5f * pace, 20f, -1f, shot1),
            GunData(0.4f * pace, 30f, 0.5f, attack),
            GunData(1f * pace, 20f, -1f, escape),
        };
        Keep(go);
        return motion;
    }

    static BossGunData GunData(float interval, float velocity, float aim, string bullet)
    {
        // A null bullet name stays null, which makes that state silent. Any other name must
        // already be registered, or Get throws.
        return new BossGunData { interval = interval, velocity = velocity, aim = aim, bullet = bullet == null ? null : Get(bullet) };
    }

    /// <summary>
    /// Sea, Mine and Snow have no gun class of their own in src: Sea and Snow use the Laser gun,
    /// Mine the BlueMine gun.
    /// </summary>
    static void BuildBosses()
    {
        // The loop makes two passes, bosses first and then mid-bosses: 14 prefabs with the same
        // bullets per stage, differing only in the mid values MakeBoss picks.
        foreach (bool mid in new[] { false, true })
        {
            var sea = MakeBoss<EnemyMotionBossSea, EnemyGunBossLaser>(0, mid,
                "EnemyBulletWave", "EnemyBulletNormal", "EnemyBulletNormal", "EnemyBulletWave");
            sea.nearRange = 25f;
            sea.farRange = 50f;
            // Grass, like Snow below, passes null for Attack and Escape, so those two states never
            // fire.
            MakeBoss<EnemyMotionBossGrass, EnemyGunBossGrass>(1, mid,
                "EnemyBulletNormal", "EnemyBulletSpin", null, null).dashAngVelocity = 1f;
            var desert = MakeBoss<EnemyMotionBossDesert, EnemyGunBossDesert>(2, mid,
                "EnemyBulletBomb", "EnemyBulletNormal", "EnemyBulletNormal", null);
            desert.nearRange = 20f;
            desert.farRange = 45f;
            // Mine builds its own motion but uses the BlueMine gun, as the summary above says.
            MakeBoss<EnemyMotionBossMine, EnemyGunBossBlueMine>(3, mid,
                "EnemyBulletAccel", "EnemyBulletNormal", "EnemyBulletAccel", "EnemyBulletStop");
            var blueMine = MakeBoss<EnemyMotionBossBlueMine, EnemyGunBossBlueMine>(4, mid,
                "EnemyBulletSplit", "EnemyBulletNormal", "EnemyBulletAccel", "EnemyBulletTargetGravity");
            blueMine.nearRange = 20f;
            blueMine.farRange = 45f;
            MakeBoss<EnemyMotionBossSnow, EnemyGunBossLaser>(5, mid,
                "EnemyBulletStopGo", "EnemyBulletRandom", null, null);
            MakeBoss<EnemyMotionBossHell, EnemyGunBossHell>(6, mid,
                "EnemyBulletHorming", "EnemyBulletBossGravity", "EnemyBulletNormal", "EnemyBulletSpin");
        }
    }

    /// <summary>
    /// Each group follows the player and lets out three teams, at 3, 10 and 18 defeats: a row of
    /// enemies that comes in from below, from the right and from the upper left, flies straight
    /// across for 5 s (speeding up), or, the team from the right, loops for 4 s, then chases as
    /// its kind does.
    /// </summary>
    static void BuildEnemyGroups()
    {
        // The template whose type and values EnemyTeam copies onto each enemy of a team.
        var template = new GameObject("TeamMotion_Line");
        // Line teams run for 5 s with a maxAcc of 4. The template is kept as a registered object
        // rather than placed in a scene.
        var line = template.AddComponent<EnemyTeamMotionLine>();
        line.lifetime = 5f;
        line.maxAcc = 4f;
        Keep(template);
        // Circle teams loop for 4 s.
        var circle = new GameObject("TeamMotion_Circle").AddComponent<EnemyTeamMotionCircle>();
        circle.lifetime = 4f;
        Keep(circle.gameObject);

        // Seven stages times two subs gives 14 groups. Each is registered under a path such as
        // "EnemyGroup/Stage3_2", while its root is named "Stage3_2".
        for (int s = 1; s <= 7; s++)
        {
            for (int sub = 1; sub <= 2; sub++)
            {
                string path = "EnemyGroup/Stage" + s + "_" + sub;
                var root = new GameObject("Stage" + s + "_" + sub);
                root.tag = "Team";
                var group = root.AddComponent<EnemyTeamGroup>();
                // Integer division keeps the team size between 5 and 9. s=1, sub=1 gives 4 + 0 + 1
                // = 5; s=7, sub=2 gives 4 + 3 + 2 = 9.
                int count = 4 + s / 2 + sub;
                // k runs from 1 to 14, and the three teams take kinds k, k+3 and k+6 modulo 9. For
                // s=1, sub=1, k=1 gives TargetBack, TargetSpiral and WanderShot.
                int k = 2 * (s - 1) + sub;
                // Every group shares the same two motion templates and the same three start
                // points, 3, 10 and 18 defeats.
                group.groupDatas.Add(Team(root, 3, new Vector2(0f, -60f), count, motionKinds[k % motionKinds.Length], line));
                group.groupDatas.Add(Team(root, 10, new Vector2(70f, 0f), count, motionKinds[(k + 3) % motionKinds.Length], circle));
                group.groupDatas.Add(Team(root, 18, new Vector2(-50f, 50f), count, motionKinds[(k + 6) % motionKinds.Length], line));
                // The group is registered under its path, not under its object name.
                Keep(root, path);
            }
        }
    }

    /// <summary>
    /// An inactive team at `at` from the group, turned so that its row (along its local x) flies
    /// toward the group's centre: EnemyTeamMotionLine heads along the team's z rotation.
    /// </summary>
    static EnemyTeamGroup.TeamGroupData Team(GameObject root, int defeatCount, Vector2 at, int count, string kind, EnemyTeamMotion motion)
    {
        var go = new GameObject("Team" + defeatCount);
        go.transform.SetParent(root.transform, false);
        go.transform.localPosition = at;
        // The angle turns the team's local up axis onto the heading. From (0,-60) the heading is
        // (0,1), so the angle is 0°. From (70,0) the heading is (-1,0) and the angle is 90°. From
        // (-50,50) the heading is about (0.71,-0.71) and the angle is -135°.
        Vector2 heading = -at.normalized;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(-heading.x, heading.y) * Mathf.Rad2Deg);
        var team = go.AddComponent<EnemyTeam>();
        // Every team gets a reference to the shared template motion, not a new component.
        team.teamMotion = motion;
        for (int i = 0; i < count; i++)
        {
            // Team enemies are built as children of the team and are never registered on their
            // own.
            var enemy = MakeEnemy("Enemy_" + kind, kind, 3f, 3);
            enemy.transform.SetParent(go.transform, false);
            // The row is spaced 8 apart and centred on the team. A count of 5 gives x = -16, -8,
            // 0, 8 and 16.
            enemy.transform.localPosition = new Vector3(8f * (i - 0.5f * (count - 1)), 0f, 0f);
        }
        // The team stays inactive inside the group until its defeat count comes up.
        go.SetActive(false);
        return new EnemyTeamGroup.TeamGroupData { defeatCount = defeatCount, EnemyTeam = team };
    }
}
