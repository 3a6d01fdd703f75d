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
    // A stage of a played save, run until the battle has begun; maxEnemies 0 keeps the generator quiet.
    static Stage Battle(Action<GameData> setUp = null, int maxEnemies = 20)
    {
        Play.Played(setUp);
        Play.Load("stageSea");
        Play.Find<EnemyGenerator>().maxEnemyCount = maxEnemies;
        Play.Wait(5.2f);
        var stage = Play.Find<Stage>();
        Assert.Equal(StageState.Battle, stage.state);
        return stage;
    }

    static T Spawn<T>(string prefab, Vector3 at) where T : Component
    {
        return Object.Instantiate(Prefabs.Get(prefab), at, Quaternion.identity).GetComponent<T>();
    }

    [Fact]
    public void TouchingEachItemUsesItAndAnItemLeftAloneGoes()
    {
        var stage = Battle(d => d.lifeLevel = 10, 0);
        var p = stage.player;
        Func<string, DropItem> take = name => { var i = Spawn<DropItem>(name, p.transform.position); Play.Wait(0.1f); return i; };

        take("ItemSoul");
        Assert.Equal(10, stage.coin);
        Assert.Equal("10", Play.Text("SoulNum"));
        p.damage(20f, Vector2.zero);
        take("ItemLife");
        Assert.Equal(p.maxLife - 20f + p.maxLife * 0.25f, p.getLife(), 3);
        take("ItemPowerUp");
        Assert.Equal(1, p.powerLevel);
        Assert.Equal(1, Play.Data.runPower);
        take("ItemShield");
        Play.Wait(0.3f);
        p.damage(5f, Vector2.zero);
        Assert.Equal(p.maxLife - 20f + p.maxLife * 0.25f, p.getLife(), 3);
        take("ItemSkill");
        Assert.Equal(15, p.gage);
        take("ItemVelocity");
        Assert.Equal(45f, p.maxVelocity);
        Play.Wait(5f);
        Assert.Equal(30f, p.maxVelocity);
        for (int i = 0; i < 10; i++) take("ItemChild");
        Assert.Equal(1, Play.Data.childCount);
        Assert.Equal("0 / 10", Play.Text("ItemNum"));
        var icon = GameObject.Find("BulletIcon").GetComponent<Image>().sprite;
        take("ItemBullet");
        Assert.Contains(Play.Data.runBullet, Play.Data.unlockedBullets);
        Assert.NotSame(icon, GameObject.Find("BulletIcon").GetComponent<Image>().sprite);

        var left = Spawn<DropItem>("ItemLife", p.transform.position + new Vector3(30f, 0f, 0f));
        Play.Wait(9.5f);
        Assert.True(left != null);
        Play.Wait(0.6f);
        Assert.True(left == null);
        Assert.Empty(Engine.errors);
    }
}
