/*
 * Gives the hell boss its patterns, one per state: a 5-bullet spray in Shot0, a 3-bullet circle in
 * Shot1, 3 parallel bullets in Attack and a 9-bullet circle in Escape.
 */
using UnityEngine;

public class EnemyGunBossHell : EnemyGunBoss {
    public override void shot0(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletSpray( enemy,5, velocity, 1.5f, bullet);
    }
    
    public override void shot1(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletCircle(enemy,3,velocity,3.0f,bullet);
    }
    
    public override void shotAttack(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletParallel(enemy,3,velocity,5.0f,bullet);
    }
    
    public override void shotEscape(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletCircle(enemy,9,velocity,3.0f,bullet);
    }
}
