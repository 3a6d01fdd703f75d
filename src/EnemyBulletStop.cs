/*
 * Makes an enemy bullet that flies at its launch velocity for a random time between stopTimeMin
 * and stopTimeMax. It then brakes with a constant force against its launch direction until it
 * stops. After that it stays still until its lifetime ends or it hits the player.
 */
using UnityEngine;

public class EnemyBulletStop : EnemyBullet {
    public float stopForce;
    public float stopTimeMin;
    public float stopTimeMax;

    Vector2 force;
    float stopTime;
    bool stopping;
    bool stopped;
    
    public override void initVelocity(float power,Vector2 velocity) {
        base.initVelocity(power,velocity);
        // The braking force points against the launch direction and is fixed at launch.
        this.force = -velocity.normalized * stopForce;
        this.stopTime = Random.Range(stopTimeMin,stopTimeMax);
        this.stopping = false;
        this.stopped = false;
    }
    
    public override void moveUpdate() {
        if (stopped) {
            return;
        }
        if(stopping){
            // A dot product at or above zero means the velocity no longer opposes the force, so
            // the forward motion is spent; clearing it here keeps the force from pushing the
            // bullet backwards.
            if(Vector2.Dot(force, rbody.velocity) >= 0){
                this.rbody.velocity = Vector2.zero;
                this.stopped = true;
            }
            else {
                this.rbody.AddForce(force);
            }
        }else{
            this.stopTime -= GameTime.Instance.battle.delta;
            if(this.stopTime <= 0){
                this.stopping = true;
            }
        }
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
