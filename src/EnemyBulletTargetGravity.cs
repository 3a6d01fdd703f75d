/*
 * Makes an enemy bullet pulled each frame toward the player by a constant force, with its speed
 * capped at maxVelocity, so it curves after the player without running away in speed. It damages
 * the player and disappears on contact.
 */
using UnityEngine;

public class EnemyBulletTargetGravity : EnemyBullet {
    public float gravity;
    public float maxVelocity;
    
    public override void initVelocity(float power, Vector2 velocity) {
        base.initVelocity(power,velocity);
    }
    
    public override void moveUpdate() {
        Vector3 target = GameManager.Instance.stage.player.transform.position;
        Vector3 dir = (target - this.transform.position).normalized;
        this.rbody.AddForce(dir * gravity);
        float m = this.rbody.velocity.magnitude;
        // Keeps the direction and trims the speed to the cap; for example, speed 10 with a cap of
        // 6 is multiplied by 0.6.
        if(m > this.maxVelocity){
            this.rbody.velocity *= (this.maxVelocity / m);
        }
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
