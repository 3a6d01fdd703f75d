/*
 * Gives the blue mine boss its patterns. Shot0 alternates sprays of 5 and 4 bullets, starting with
 * 5 since the flag begins false. Shot1 fires a 9-bullet circle, Attack fires 2 parallel bullets,
 * and Escape fires a single bullet.
 */
using UnityEngine;

public class EnemyGunBossBlueMine : EnemyGunBoss {
    
    /// <summary>
    /// Toggled after every Shot0 volley to switch spray size.
    /// </summary>
    bool shot0Flag;
    
    
    public override void shot0(Enemy enemy, float velocity, GameObject bullet) {
        if (this.shot0Flag) {
            this.shotBulletSpray(enemy,4,velocity,2.5f,bullet);
        }else{
            this.shotBulletSpray(enemy,5,velocity,3.0f,bullet);
        }
        this.shot0Flag = !this.shot0Flag;
    }
    
    public override void shot1(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletCircle(enemy,9,velocity,3.0f,bullet);
    }
    
    public override void shotAttack(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletParallel(enemy,2,velocity,8.0f,bullet);
    }
    
    public override void shotEscape(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBullet(enemy,velocity,0,bullet);
    }
}
