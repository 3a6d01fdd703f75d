/*
 * Makes an enemy bullet whose heading swings around its launch velocity along a cosine of elapsed
 * time, at constant speed. waveTime starts at 0, so bullets fired together swing in step.
 */
using UnityEngine;

public class EnemyBulletWave : EnemyBullet {
    public float angVelocity;
    public float waveAngle;
    
    float waveTime = 0;
    Vector2 waveVelocity;

    public override void initVelocity(float power,Vector2 velocity) {
        base.initVelocity(power,velocity);
        this.waveVelocity = velocity;
        // Sets the first wave velocity on the launch frame.
        moveUpdate();
    }
    
    public override void moveUpdate() {
        waveTime += GameTime.Instance.battle.delta;
        // The offset ranges over ±waveAngle/2; it starts near +waveAngle/2 because cos(0) is 1.
        float angle = 0.5f * this.waveAngle * Mathf.Cos(this.angVelocity * waveTime);
        this.rbody.velocity = Util.rotate(this.waveVelocity, angle);
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
