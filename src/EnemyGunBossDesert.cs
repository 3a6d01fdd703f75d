/*
 * Gives the desert boss its patterns. Shot0 alternates 4- and 3-bullet sprays, and Shot1 fires a
 * 9-bullet circle. In Attack, it lays lines of stationary bullets across the player's path: each
 * volley adds bullets further out on both sides of a centre point ahead of the player. Escape
 * fires nothing.
 */
using UnityEngine;

public class EnemyGunBossDesert : EnemyGunBoss {
    
    bool shot0Flag;
    /// <summary>
    /// Volleys laid in the current Attack line; reset on every entry into Attack.
    /// </summary>
    int attackShotCount;
    Vector2 attackShotPoint;
    Vector2 attackShotDir;
    
    /// <summary>
    /// Reset only on entering Attack; leaving Attack leaves the count as it was.
    /// </summary>
    public override void onChangeBossState(Boss boss,BossState current, BossState prev){
        if(current == BossState.Attack){
            this.attackShotCount = 0;
        }
    }
    
    public override void shot0(Enemy enemy, float velocity, GameObject bullet) {
        if (this.shot0Flag) {
            this.shotBulletSpray(enemy,3,velocity,2.0f ,bullet);
        }else{
            this.shotBulletSpray(enemy,4,velocity,3.0f,bullet);
        }
        this.shot0Flag = !this.shot0Flag;
    }
    
    public override void shot1(Enemy enemy, float velocity, GameObject bullet) {
        this.shotBulletCircle(enemy,9,velocity,5.0f,bullet);
    }
    
    public override void shotAttack(Enemy enemy, float velocity, GameObject bullet) {
        Player player = GameManager.Instance.stage.player;
        // A line holds the centre plus 10 pairs, 21 bullets in all, with its ends at ±20 units.
        int shotCount = 10;
        float shotInterval = 2.0f;
        float shotDistance = 25.0f;
        // A new line starts at count 0 (each Attack resets it) and after the 11th volley: it is
        // placed 25 units along the player's facing, at right angles to it.
        if (this.attackShotCount == 0 || this.attackShotCount > shotCount) {
            this.attackShotCount = 0;
            Vector3 target = player.transform.position;
            Vector2 dir = player.getDirection().normalized;
            this.attackShotPoint = (Vector2)target + shotDistance * dir;
            // The line runs across the player's facing; rotating by half of π turns it a quarter.
            this.attackShotDir = Util.rotate(dir,Mathf.PI * 0.5f);
        }
        // The first volley of a line places its centre bullet.
        if (this.attackShotCount == 0) {
            this.shotBullet(this.attackShotPoint, Vector2.zero, bullet,enemy.power);
        }else{
            // Example: volley 3 places bullets 6 units to each side of the centre along the line.
            Vector2 d = this.attackShotDir * shotInterval * this.attackShotCount;
            // Zero velocity makes these stationary hazards; they deal the boss's power scaled by
            // the prefab.
            this.shotBullet(this.attackShotPoint + d,Vector2.zero,bullet,enemy.power);
            this.shotBullet(this.attackShotPoint - d,Vector2.zero,bullet,enemy.power);
        }
        this.attackShotCount++;
    }
    
    /// <summary>
    /// Escape fires nothing for this boss, even when the reload allows a shot.
    /// </summary>
    public override void shotEscape(Enemy enemy, float velocity, GameObject bullet) {
    }
}
