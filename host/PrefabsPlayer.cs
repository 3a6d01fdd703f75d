// The player prefab (with its pod and death body) and the dropped items.
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Makes three kept objects: the pod and the death body as plain sprites, then the player body,
    /// which refers to the pod through childObj; the pod is not parented to the player.
    /// </summary>
    static void BuildPlayer()
    {
        var pod = new GameObject("Pod");
        pod.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Pod");
        Keep(pod);

        var death = new GameObject("PlayerDeath");
        death.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("PlayerDeath");
        Keep(death);

        var go = Body("Player", "Player", 1.5f, 2f);
        go.AddComponent<Animator>();
        var player = go.AddComponent<Player>();
        player.maxLife = 15f;
        player.power = 1f;
        player.maxVelocity = 30f;
        player.maxAngVelocity = 10f;
        player.moveAcc = 150f;
        player.gunDelta = new Vector2(0f, 2f);
        player.childObj = pod;
        player.pclBonusVelocity = Get("Pcl_BonusVelocity");
        // Range(0, 5) gives five controllers, Player_Lv0 to Player_Lv4, and the animator starts on
        // index 0.
        player.AnimatorControllers = Enumerable.Range(0, 5).Select(i =>
        {
            var controller = new RuntimeAnimatorController();
            controller.name = "Player_Lv" + i;
            return controller;
        }).ToArray();
        go.GetComponent<Animator>().runtimeAnimatorController = player.AnimatorControllers[0];

        player.giantLength = 10f;
        player.giantScale = 2f;
        player.pclGiant = Get("Pcl_Giant");
        player.seGiant = Blank.Clip("seGiant");
        // The giant gun is a GunTriple with space 3, twice the 1.5 given to the shop GunTriple.
        var giantGun = ChildGun<GunTriple>(go, "GiantGun", 80f, 0.15f);
        giantGun.space = 3f;
        player.giantGun = giantGun;
        player.giantBullet = Get("BulletGiant").GetComponent<Bullet>();
        player.giantColor = new Color(1f, 0.8f, 0.3f);

        player.chargeLength = 1f;
        player.chargeShotLength = 2f;
        player.chargeGun = ChildGun<GunCharge>(go, "ChargeGun", 90f, 0.1f);
        player.chargeBullet = Get("BulletCharge").GetComponent<Bullet>();

        player.childGun = ChildGun<GunSingle>(go, "ChildGun", 70f, 0.3f);
        player.childBulletPrefab = Get("BulletNormal");

        // The charge particle child is created inactive, so it stays hidden until something
        // enables it.
        var charge = new GameObject("PclCharge");
        charge.transform.SetParent(go.transform, false);
        AddParticleSystem(charge, true, 1f);
        charge.SetActive(false);
        Keep(go);
    }

    static T ChildGun<T>(GameObject owner, string name, float velocity, float interval) where T : Gun
    {
        var go = new GameObject(name);
        // SetParent with false keeps the new object's local position, rotation and scale, so the
        // gun sits at the owner's own origin.
        go.transform.SetParent(owner.transform, false);
        var gun = go.AddComponent<T>();
        gun.velocity = velocity;
        gun.interval = interval;
        return gun;
    }

    static T Item<T>(string name, float lifetime = 10f) where T : DropItem
    {
        // No call in BuildItems passes a lifetime, so every item gets the default 10 seconds. Its
        // use sound is named seUse_ plus the item name, for example seUse_ItemSoul.
        var go = Body(name, null, 4f, 2f);
        var item = go.AddComponent<T>();
        item.lifetime = lifetime;
        item.pclDelete = Get("Pcl_ItemDelete");
        item.seUse = Blank.Clip("seUse_" + name);
        Keep(go);
        return item;
    }

    static void BuildItems()
    {
        Item<ItemSoul>("ItemSoul").souls = 5;
        Item<ItemLife>("ItemLife").life = 0.25f;
        Item<ItemPowerUp>("ItemPowerUp");
        var shield = Item<ItemShield>("ItemShield");
        shield.time = 5f;
        shield.pcls = Get("Pcl_ItemShield");
        Item<ItemSkill>("ItemSkill").gage = 0.3f;
        var velocity = Item<ItemVelocity>("ItemVelocity");
        velocity.bonusVelocity = 15f;
        velocity.bonusAcc = 60f;
        velocity.bonusTime = 5f;
        Item<ItemChild>("ItemChild");
        // Gives one sprite entry for each of the 13 names in bulletNames, each sprite named item_
        // plus the bullet name, for example item_BulletWave.
        Item<ItemBullet>("ItemBullet").bulletSpriteDatas = bulletNames
            .Select(n => new ItemBullet.BulletSpriteData { Name = n, Sprite = Blank.Sprite("item_" + n) })
            .ToArray();
    }
}
