// The game's prefabs, which lived in the Unity project's assets and are not in the repo, built in
// code with plain values and registered with the stand-in's Resources, so they stay dormant assets.
//
// Names that Prefabs.Get(name) knows, each also its Resources path:
//   Player, Pod (a player pod), PlayerDeath (the shrinking body of Stage.playerDeath)
//   guns:    GunSingle GunDouble GunTriple GunFiveWay GunTwoWay GunThreeWay GunRandom GunRotary
//            GunCrossRotary GunCharge
//   bullets: BulletNormal BulletBomb BulletGiant BulletAccel BulletBoomerang BulletCharge
//            BulletGravityHorming BulletHorming BulletLaser BulletRandom BulletSeeker BulletSplit
//            BulletWave
//   skills:  SkillImpulse SkillBurst SkillFire SkillGreed SkillHealing SkillPower SkillShield
//   items:   ItemSoul ItemLife ItemPowerUp ItemShield ItemSkill ItemVelocity ItemChild ItemBullet
//   enemy bullets: EnemyBulletNormal EnemyBulletAccel EnemyBulletBomb EnemyBulletBossGravity
//            EnemyBulletHorming EnemyBulletRandom EnemyBulletSpin EnemyBulletSplit EnemyBulletStop
//            EnemyBulletStopGo EnemyBulletTargetGravity EnemyBulletWave
//   enemies: Enemy_EnemyMotionTarget Enemy_EnemyMotionTargetBack Enemy_EnemyMotionTargetLine
//            Enemy_EnemyMotionTargetLineBack Enemy_EnemyMotionTargetSpiral
//            Enemy_EnemyMotionTargetWave Enemy_EnemyMotionWander Enemy_EnemyMotionWanderShot
//            Enemy_EnemyMotionStopGoShot
//   bosses:  Boss_<Stage> and MidBoss_<Stage> for Sea Grass Desert Mine BlueMine Snow Hell
//   enemy groups: EnemyGroup/Stage<s>_<sub> for s 1..7, sub 1..2;
//            their teams come out at 3, 10 and 18 defeats
//   particles (ParticleSystem + PclHelper):
//            Pcl_Giant Pcl_BonusVelocity (Player), Pcl_EnemyDeath Pcl_BossDeath (Enemy),
//            Pcl_BulletExplode Pcl_BulletDeath (Bullet), Pcl_EnemyBulletExplode (EnemyBullet),
//            Pcl_ItemDelete (DropItem), Pcl_ItemShield (ItemShield), Pcl_Skill Pcl_Vanish (Skill),
//            Pcl_Item (EnemyGenerator.pclItem), Pcl_PlayerDeath Pcl_PlayerDeath2 Pcl_VanishEnemy
//            Pcl_VanishEnemyBullet Pcl_OutOfBounds (Stage); Pcl_BonusVelocity, Pcl_Item and Pcl_OutOfBounds loop
//   TeamMotion_Line, TeamMotion_Circle (the team motion templates of the groups' teams)
//   GameManagerPrefab, GameSound
// Also registered: the Manual's translated pages, sprites manual_<language>.
// Missing art and sound are blank placeholders (Blank).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    // Called once, by GameHost.Boot.
    public static void Register()
    {
        // The Manual's translated second page, which it loads by language (blank, as all the art).
        foreach (var language in new[] { "English", "Russian", "ChineseTraditional" })
            Resources.Register("manual_" + language, Blank.Sprite("manual_" + language));
        Engine.Build(() =>
        {
            BuildParticles();
            BuildShots();
            BuildBullets();
            BuildSkills();
            BuildGameManager();
            BuildGameSound();
            BuildEnemyBullets();
            BuildItems();
            BuildPlayer();
            BuildEnemies();
            BuildBosses();
            BuildEnemyGroups();
        });
    }

    public static GameObject Get(string name)
    {
        GameObject prefab;
        if (prefabs.TryGetValue(name, out prefab)) return prefab;
        throw new KeyNotFoundException("No prefab \"" + name + "\". Known: " + string.Join(", ", prefabs.Keys.OrderBy(k => k)));
    }

    /// <summary>
    /// Registers a prefab under `key` (its name unless given), as its Resources path and for Get.
    /// </summary>
    static GameObject Keep(GameObject go, string key = null)
    {
        key = key ?? go.name;
        Resources.Register(key, go);
        prefabs[key] = go;
        return go;
    }

    /// <summary>
    /// A moving object: a blank sprite, a body without drag unless given, and a trigger circle.
    /// </summary>
    static GameObject Body(string name, string tag, float radius, float drag = 0f)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        go.AddComponent<Rigidbody2D>().drag = drag;
        var collider = go.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
        return go;
    }

    static GameObject Particle(string name, bool loop, float seconds)
    {
        var go = new GameObject(name);
        AddParticleSystem(go, loop, seconds);
        go.AddComponent<PclHelper>();
        return Keep(go);
    }

    static ParticleSystem AddParticleSystem(GameObject go, bool loop, float seconds)
    {
        var ps = go.AddComponent<ParticleSystem>();
        var main = ps.main;
        main.loop = loop;
        main.duration = seconds;
        main.startLifetime = seconds;
        return ps;
    }

    static void BuildParticles()
    {
        Particle("Pcl_Giant", false, 0.5f);
        Particle("Pcl_BonusVelocity", true, 1f);
        Particle("Pcl_EnemyDeath", false, 0.5f);
        Particle("Pcl_BossDeath", false, 1.5f);
        Particle("Pcl_BulletExplode", false, 0.3f);
        Particle("Pcl_BulletDeath", false, 0.3f);
        Particle("Pcl_EnemyBulletExplode", false, 0.3f);
        Particle("Pcl_ItemDelete", false, 0.3f);
        Particle("Pcl_ItemShield", false, 1f);
        Particle("Pcl_Skill", false, 1f);
        Particle("Pcl_Vanish", false, 0.3f);
        Particle("Pcl_Item", true, 1f);
        Particle("Pcl_PlayerDeath", false, 1f);
        Particle("Pcl_PlayerDeath2", false, 1f);
        Particle("Pcl_VanishEnemy", false, 0.5f);
        Particle("Pcl_VanishEnemyBullet", false, 0.3f);
        Particle("Pcl_OutOfBounds", true, 2f);
    }

    static void BuildGameManager()
    {
        var go = new GameObject("GameManagerPrefab");
        var manager = go.AddComponent<GameManager>();
        manager.shots = shotNames.Select(Get).ToArray();
        manager.bullets = bulletNames.Select(Get).ToArray();
        manager.skills = skillNames.Select(Get).ToArray();
        manager.loadingImages = new[] { Blank.Texture("loading0"), Blank.Texture("loading1"), Blank.Texture("loading2") };
        Keep(go);
    }

    static void BuildGameSound()
    {
        var go = new GameObject("GameSound");
        var sound = go.AddComponent<GameSound>();
        sound.seStartButton = Blank.Clip("seStartButton");
        sound.seUnlock = Blank.Clip("seUnlock");
        sound.seEquip = Blank.Clip("seEquip");
        sound.seSelect = Blank.Clip("seSelect");
        sound.seButton = Blank.Clip("seButton");
        sound.bgmStages = Enumerable.Range(0, 7).Select(i => Blank.Clip("bgmStage" + i)).ToArray();
        sound.bgmBoss = Blank.Clip("bgmBoss");
        sound.bgmMidBoss = Blank.Clip("bgmMidBoss");
        sound.bgmEnding = Blank.Clip("bgmEnding");
        sound.bgmResult = Blank.Clip("bgmResult");
        sound.bgmShop = Blank.Clip("bgmShop");
        sound.bgmStatus = Blank.Clip("bgmStatus");
        sound.bgmStageSelect = Blank.Clip("bgmStageSelect");
        sound.bgmTitle = Blank.Clip("bgmTitle");
        Keep(go);
    }
}
