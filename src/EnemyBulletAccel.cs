/*
 * Makes an enemy bullet that pushes itself each frame with a constant force along its launch
 * direction, so it speeds up in a straight line; on contact it damages the player and disappears.
 */
using UnityEngine;

public class EnemyBulletAccel : EnemyBullet {
    public float force;
    
    Vector2 forceDir;
    
    public override void initVelocity(float power, Vector2 velocity) {
        base.initVelocity(power,velocity);
        // The direction is fixed at launch; a zero launch velocity gives a zero direction and so
        // no thrust.
        this.forceDir = velocity.normalized;
    }
    
    public override void moveUpdate() {
        this.rbody.AddForce(this.forceDir * force);
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
