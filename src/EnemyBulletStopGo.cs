/*
 * Makes an enemy bullet that alternates between moving and stopping. It first keeps its launch
 * velocity for goTime, then halts for stopTime. It then relaunches at speed velocity toward the
 * player if within searchRange, or in a random direction otherwise, and repeats.
 */
using UnityEngine;

public class EnemyBulletStopGo : EnemyBullet {
    public float stopTime;
    public float goTime;
    public float velocity;
    public float searchRange;
    
    bool stopping;
    float waitTime;
    
    public override void init() {
        this.stopping = false;
        // The first phase is a go phase that uses the velocity given at launch.
        this.waitTime = goTime;
    }
    
    public override void moveUpdate() {
        this.waitTime -= GameTime.Instance.battle.delta;
        if(this.waitTime <= 0){
            if(this.stopping){
                Vector3 target = GameManager.Instance.stage.player.transform.position - this.transform.position;
                float m = target.magnitude;
                
                if(m <= searchRange){
                    // target / m is the unit direction to the player, so the speed is exactly
                    // velocity.
                    this.rbody.velocity = velocity * target / m;
                }else{
                    this.rbody.velocity = this.velocity * Util.randomOnCircle(1.0f);
                }
                waitTime = goTime;
            }else{
                this.rbody.velocity = Vector2.zero;
                this.waitTime = stopTime;
            }
            // Flips the phase after each one ends, so stop and go take turns.
            this.stopping = !this.stopping;
        }
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
