/*
 * Gives the grass boss its patterns: a 3-bullet spray in Shot0 and an 18-bullet circle in Shot1.
 * Attack and Escape fire nothing, even when the reload allows a shot.
 */
using UnityEngine;

public class EnemyGunBossGrass : EnemyGunBoss {
    public override void shot0(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletSpray( enemy,3, velocity, 1.0f, bullet);
    }
    
    public override void shot1(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletCircle(enemy,18,velocity,5.0f,bullet);
    }
    
    public override void shotAttack(Enemy enemy, float velocity, GameObject bullet) {
    }
    
    public override void shotEscape(Enemy enemy, float velocity, GameObject bullet) {
    }
}
