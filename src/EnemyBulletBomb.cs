/*
 * Makes an enemy bomb with randomised speed and lifetime. On contact it damages the player and
 * pushes them away. If it expires instead, it does the same, but only when the player is within
 * radius.
 */
using UnityEngine;

public class EnemyBulletBomb : EnemyBullet {
    public float radius;
    public float velocityRandom;
    public float lifetimeRandom;
    public float explodeAcc;
    public float explodeAccTime;
    
    public override void initVelocity(float power, Vector2 velocity) {
        float vdelta = Random.Range(-this.velocityRandom,this.velocityRandom);
        float ldelta = Random.Range(-this.lifetimeRandom,this.lifetimeRandom);
        // Example: lifetime 3 and lifetimeRandom 0.5 give a fuse between 2.5 and 3.5 s.
        this.initLifeTime(this.lifetime + ldelta);
        // Only the speed changes; for example, speed 10 with vdelta -2 becomes 8 in the same
        // direction.
        velocity = (vdelta + velocity.magnitude) * velocity.normalized;
        base.initVelocity(power,velocity);
    }

    public void applyExplodeForce() {
        Player player = GameManager.Instance.stage.player;
        // Pushes the player along the line from the bomb to the player, for explodeAccTime.
        player.applyForce(explodeAcc*(player.transform.position - this.transform.position).normalized,explodeAccTime);
    }


    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        this.applyExplodeForce();
        GameObject.Destroy(this.gameObject);
    }
    
    public override void finish() {
        Player player = GameManager.Instance.stage.player;
        if(Vector2.Distance(player.transform.position,this.transform.position) < this.radius){
            player.damage(this.power, this.transform.position);
            this.applyExplodeForce();
        }
    }
}
