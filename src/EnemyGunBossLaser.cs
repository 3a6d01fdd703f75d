/*
 * Gives the laser boss one pattern for all four firing states: a ring of six bullets from
 * shotBullets. Only the speed and prefab from each state's BossGunData differ. The shot override
 * just defers to EnemyGun.
 */
using UnityEngine;

public class EnemyGunBossLaser : EnemyGunBoss {
    public override void shot0(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBullets(enemy,velocity,bullet);
    }
    
    public override void shot(Enemy enemy, GameObject bullet) {
        base.shot(enemy,bullet);
    }
    
    public override void shot1(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBullets(enemy,velocity,bullet);
    }
    
    public override void shotAttack(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBullets(enemy,velocity,bullet);
    }
    
    public override void shotEscape(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBullets(enemy,velocity,bullet);
    }
    
    private void shotBullets(Enemy enemy, float velocity, GameObject bullet) {
        int numShot = 6;
        for (int i = 0; i < numShot; i++) {
            // 360 / 6 = 60, so the bullets go out at 0, 60, 120, 180, 240 and 300 on the
            // 360-per-turn scale this call takes.
            this.shotBullet(enemy, velocity, 360.0f / numShot * i, bullet);
        }
    }
}
