/*
 * Makes an enemy bullet that turns toward the player by at most angVelocity × battle delta per
 * frame while keeping its speed. It damages the player and disappears on contact.
 */
using UnityEngine;

public class EnemyBulletHorming : EnemyBullet {
    public float angVelocity;
    
    public override void initVelocity(float power, Vector2 velocity) {
        base.initVelocity(power,velocity);
    }
    
    public override void moveUpdate() {
        Vector2 target = GameManager.Instance.stage.player.transform.position;
        
        Vector2 pv = this.rbody.velocity.normalized;
        Vector2 tv = (target - (Vector2)this.transform.position).normalized;
        // angVelocity must use the same angle unit that Util.angle returns and Util.rotateTo
        // takes.
        float angle = Util.angle(pv,tv);
        float rad = this.angVelocity * GameTime.Instance.battle.delta;
        
        // When the remaining turn fits in this frame's allowance, the bullet aims straight at the
        // player instead of overshooting.
        if(angle <= rad){
            this.rbody.velocity = tv * this.rbody.velocity.magnitude;
        }else{
            this.rbody.velocity = Util.rotateTo(pv,tv,rad) * this.rbody.velocity.magnitude;
        }
    }

    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
