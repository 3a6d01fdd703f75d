using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper log;
    public BattleTests(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Explore()
    {
        Play.Played(d => { d.lifeLevel = 3; d.powerLevel = 2; d.equippedShot = "GunDouble"; d.equippedBullet = "BulletBomb"; d.equippedSkill = "SkillBurst"; d.childCount = 2; });
        Stage.stageNumber = 0;
        Play.Load("stageSea");
        var player = Play.Find<Stage>().player;
        log.WriteLine(player.maxLife + " " + player.power + " " + player.gun + " " + player.bullet + " " + player.skill);
        foreach (var n in new[] { "ShotIcon", "BulletIcon", "SkillIcon" })
        {
            var img = GameObject.Find(n).GetComponent<Image>();
            log.WriteLine(n + " " + (img.sprite == null ? "null" : img.sprite.texture.name));
        }
        log.WriteLine(string.Join(",", Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.name)));
        log.WriteLine(Play.Do("show"));
    }
}
