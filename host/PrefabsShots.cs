// The player's equipment prefabs that GameManagerPrefab lists: guns (shots), bullets and skills.
// Speeds are in world units per second (the stage camera shows about 40 units up and down),
// times in seconds, angles in radians.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Each name here matches a gun built in BuildShots, in the same order.
    /// </summary>
    static readonly string[] shotNames = {
        "GunSingle", "GunDouble", "GunTriple", "GunFiveWay", "GunTwoWay", "GunThreeWay",
        "GunRandom", "GunRotary", "GunCrossRotary", "GunCharge",
    };

    /// <summary>
    /// Each name matches a bullet built in BuildBullets; BuildItems also reads this list to give
    /// ItemBullet one sprite per bullet.
    /// </summary>
    static readonly string[] bulletNames = {
        "BulletNormal", "BulletBomb", "BulletGiant", "BulletAccel", "BulletBoomerang", "BulletCharge",
        "BulletGravityHorming", "BulletHorming", "BulletLaser", "BulletRandom", "BulletSeeker",
        "BulletSplit", "BulletWave",
    };

    /// <summary>
    /// Each name matches a skill built in BuildSkills.
    /// </summary>
    static readonly string[] skillNames = {
        "SkillImpulse", "SkillBurst", "SkillFire", "SkillGreed", "SkillHealing", "SkillPower", "SkillShield",
    };

    /// <summary>
    /// Shared setup for every gun: its firing stats, coin, the Japanese and English names and
    /// descriptions, and an icon texture named icon_ plus the gun name, for example icon_GunDouble.
    /// </summary>
    static T MakeGun<T>(string name, float velocity, float interval, int coin,
        string nameJp, string descJp, string nameEn, string descEn) where T : Gun
    {
        var go = new GameObject(name);
        var gun = go.AddComponent<T>();
        gun.velocity = velocity;
        gun.interval = interval;
        gun.coin = coin;
        gun.gunName = nameJp;
        gun.description = descJp;
        gun.gunNameEng = nameEn;
        gun.descriptionEng = descEn;
        gun.icon = Blank.Texture("icon_" + name);
        Keep(go);
        return gun;
    }

    /// <summary>
    /// Builds each gun once, in shotNames order; a field set after a call, such as .space, belongs
    /// to that gun type's own component.
    /// </summary>
    static void BuildShots()
    {
        MakeGun<GunSingle>("GunSingle", 80, 0.15f, 0,
            "シングル", "まっすぐ1発撃つ", "Single", "Fires one shot straight ahead.");
        MakeGun<GunDouble>("GunDouble", 80, 0.18f, 800,
            "ダブル", "2発並べて撃つ", "Double", "Fires two shots side by side.").space = 1.5f;
        MakeGun<GunTriple>("GunTriple", 80, 0.22f, 1500,
            "トリプル", "3発並べて撃つ", "Triple", "Fires three shots side by side.").space = 1.5f;
        MakeGun<GunFiveWay>("GunFiveWay", 75, 0.3f, 3000,
            "ファイブウェイ", "5発並べて撃つ", "Five-Way", "Fires five shots side by side.").spaceing = 1.2f;
        // Angles are in radians, so 0.3 is about 17 degrees.
        MakeGun<GunTwoWay>("GunTwoWay", 80, 0.16f, 1200,
            "ツーウェイ", "2方向に撃つ", "Two-Way", "Fires two shots in a V.").angle = 0.3f;
        MakeGun<GunThreeWay>("GunThreeWay", 80, 0.2f, 2000,
            "スリーウェイ", "向きを変えるたびに3方向に撃つ", "Three-Way", "Fires three ways each time the aim turns.").angle = 0.35f;
        var random = MakeGun<GunRandom>("GunRandom", 70, 0.25f, 2500,
            "ランダム", "ばらばらに4発撃つ", "Random", "Fires four shots in a random spread.");
        random.shotSize = 4;
        random.angle = 0.5f;
        // 0.08 s is the shortest interval here, 12.5 shots per second; an angVelocity of 3 rad per
        // second is about 172 degrees per second.
        var rotary = MakeGun<GunRotary>("GunRotary", 80, 0.08f, 1800,
            "ロータリー", "左右に振りながら撃つ", "Rotary", "Sweeps its shots from side to side.");
        rotary.angle = 0.4f;
        rotary.angVelocity = 3f;
        var cross = MakeGun<GunCrossRotary>("GunCrossRotary", 80, 0.12f, 3500,
            "クロスロータリー", "2発を交差させて撃つ", "Cross Rotary", "Sweeps two crossing shots.");
        cross.angle = 0.5f;
        cross.angVelocity = 3f;
        MakeGun<GunCharge>("GunCharge", 90, 0.4f, 4000,
            "チャージ", "重い1発を撃つ", "Charge", "Fires one heavy shot.");
    }

    /// <summary>
    /// Shared setup for every bullet: a body sized by radius, then power, lifetime in seconds,
    /// coin, names and descriptions, an icon, the shared explode and death particles, and shot and
    /// explode sounds named after the bullet, for example seShot_BulletBomb.
    /// </summary>
    static T MakeBullet<T>(string name, float radius, float power, float lifetime, int coin,
        string nameJp, string descJp, string nameEn, string descEn) where T : Bullet
    {
        var go = Body(name, null, radius);
        var bullet = go.AddComponent<T>();
        bullet.power = power;
        bullet.lifetime = lifetime;
        bullet.coin = coin;
        bullet.bulletName = nameJp;
        bullet.description = descJp;
        bullet.bulletNameEng = nameEn;
        bullet.descriptionEng = descEn;
        bullet.icon = Blank.Texture("icon_" + name);
        bullet.pclExplode = Get("Pcl_BulletExplode");
        bullet.pclDeath = Get("Pcl_BulletDeath");
        bullet.seShot = Blank.Clip("seShot_" + name);
        bullet.seExplode = Blank.Clip("seExplode_" + name);
        Keep(go);
        return bullet;
    }

    /// <summary>
    /// Builds each bullet once, in bulletNames order.
    /// </summary>
    static void BuildBullets()
    {
        MakeBullet<BulletNormal>("BulletNormal", 0.8f, 1f, 1f, 0,
            "ノーマル", "ふつうの弾", "Normal", "A plain shot.");
        var bomb = MakeBullet<BulletBomb>("BulletBomb", 1f, 1.5f, 0.8f, 0,
            "ボム", "当たると周りも巻き込んで爆発する", "Bomb", "Explodes, hitting the enemies around.");
        bomb.bombRange = 8f;
        bomb.explodeAcc = 300f;
        // Giant uses the BulletNormal component with radius 2.5 and power 2; the player reads this
        // prefab as its giantBullet.
        MakeBullet<BulletNormal>("BulletGiant", 2.5f, 2f, 0.7f, 0,
            "ジャイアント", "大きくて重い弾", "Giant", "A big, heavy shot.");
        var accel = MakeBullet<BulletAccel>("BulletAccel", 0.8f, 1.2f, 1.5f, 1000,
            "アクセル", "一度止まってから加速する", "Accel", "Stops, then speeds up.");
        accel.force = 150f;
        accel.breakingForce = 60f;
        MakeBullet<BulletBoomerang>("BulletBoomerang", 1f, 1.2f, 1.6f, 1200,
            "ブーメラン", "戻ってくる弾", "Boomerang", "Comes back.").forceMag = 120f;
        // The player's chargeBullet is read from this prefab.
        MakeBullet<BulletCharge>("BulletCharge", 1.5f, 3f, 1.2f, 1500,
            "チャージ", "強力な1発", "Charge", "One strong shot.");
        var gravity = MakeBullet<BulletGravityHorming>("BulletGravityHorming", 0.8f, 0.6f, 2f, 3000,
            "グラビティ", "敵に引き寄せられ、貫通する", "Gravity", "Drawn to enemies, and goes through them.");
        // A hormingRange of 40 is about the height of the whole view.
        gravity.hormingRange = 40f;
        gravity.hormingForce = 200f;
        gravity.maxVelocity = 70f;
        var horming = MakeBullet<BulletHorming>("BulletHorming", 0.8f, 1f, 1.5f, 2500,
            "ホーミング", "近くの敵を追いかける", "Homing", "Follows the nearest enemy.");
        horming.hormingRange = 40f;
        horming.hormingAngVelocity = 4f;
        MakeBullet<BulletLaser>("BulletLaser", 1f, 0.5f, 0.8f, 3500,
            "レーザー", "敵を貫通する", "Laser", "Goes through enemies.");
        MakeBullet<BulletRandom>("BulletRandom", 0.8f, 1f, 1f, 800,
            "ランダム", "ぶれながら飛ぶ", "Random", "Wobbles as it flies.").angle = 0.15f;
        // Seeker has the longest lifetime of any bullet here, 3 s, and the widest hormingRange, 50
        // units.
        var seeker = MakeBullet<BulletSeeker>("BulletSeeker", 0.8f, 1.2f, 3f, 2800,
            "シーカー", "止まっては敵を探して飛ぶ", "Seeker", "Stops, finds an enemy, and flies at it.");
        seeker.force = 200f;
        seeker.breakingForce = 150f;
        seeker.hormingTime = 0.5f;
        seeker.hormingRange = 50f;
        var split = MakeBullet<BulletSplit>("BulletSplit", 0.8f, 1f, 1f, 2000,
            "スプリット", "敵を倒すと分裂する", "Split", "Splits when it kills.");
        split.splitCount = 3;
        split.splitAngle = 0.3f;
        // Wave turns at 10 rad per second, with a waveAngle of 0.6 rad, about 34 degrees.
        var wave = MakeBullet<BulletWave>("BulletWave", 0.8f, 0.5f, 1f, 1500,
            "ウェーブ", "波打って飛ぶ", "Wave", "Weaves as it flies.");
        wave.angVelocity = 10f;
        wave.waveAngle = 0.6f;
    }

    /// <summary>
    /// Shared setup for every skill: an integer gage, coin, names and descriptions, an icon named
    /// icon_ plus the skill name, and the shared Pcl_Skill particle.
    /// </summary>
    static T MakeSkill<T>(string name, int gage, int coin,
        string nameJp, string descJp, string nameEn, string descEn) where T : Skill
    {
        var go = new GameObject(name);
        var skill = go.AddComponent<T>();
        skill.gage = gage;
        skill.coin = coin;
        skill.skillName = nameJp;
        skill.description = descJp;
        skill.skillNameEng = nameEn;
        skill.descriptionEng = descEn;
        skill.icon = Blank.Texture("icon_" + name);
        skill.pclSkill = Get("Pcl_Skill");
        Keep(go);
        return skill;
    }

    /// <summary>
    /// Builds each skill once, in skillNames order; the gage values run from 30 to 60.
    /// </summary>
    static void BuildSkills()
    {
        // Impulse is the only skill with coin 0, and the only one that also gets its own vanish
        // particle beside the shared one.
        var impulse = MakeSkill<SkillImpulse>("SkillImpulse", 50, 0,
            "インパルス", "敵弾を消し、周りの敵を吹き飛ばす", "Impulse", "Clears enemy bullets and blows enemies away.");
        impulse.range = 30f;
        impulse.force = 400f;
        impulse.duration = 0.5f;
        impulse.power = 5f;
        impulse.pclVanish = Get("Pcl_Vanish");
        MakeSkill<SkillBurst>("SkillBurst", 40, 1000,
            "バースト", "全方向に弾を撃つ", "Burst", "Fires bullets all around.").fireSize = 24;
        // 20 shots at 0.05 s apart take about one second.
        var fire = MakeSkill<SkillFire>("SkillFire", 40, 1200,
            "ファイア", "弾を連射する", "Fire", "Fires a rapid stream of shots.");
        fire.fireCount = 20;
        fire.interval = 0.05f;
        MakeSkill<SkillGreed>("SkillGreed", 60, 1500,
            "グリード", "ソウルを増やす", "Greed", "Gains souls.").soulRate = 0.3f;
        MakeSkill<SkillHealing>("SkillHealing", 60, 2000,
            "ヒーリング", "ライフを回復し、パワーアップする", "Healing", "Heals and powers up.").healRate = 0.3f;
        // Power has the smallest gage here, 30, and the lowest nonzero coin, 500.
        MakeSkill<SkillPower>("SkillPower", 30, 500,
            "パワー", "ソウルの力", "Power", "The power of souls.");
        // A velocity of 50 is above the player's maxVelocity of 30.
        var shield = MakeSkill<SkillShield>("SkillShield", 50, 1800,
            "シールド", "しばらく無敵になり、速く動ける", "Shield", "Invincible and faster for a while.");
        shield.velocity = 50f;
        shield.acc = 200f;
        shield.duration = 4f;
        shield.dash = true;
    }
}
