/*
 * Makes a player bullet whose heading swings back and forth around its launch velocity, following
 * a cosine of elapsed time. A random starting phase keeps bullets fired together from swinging in
 * step.
 */
using UnityEngine;

public class BulletWave : Bullet {
    public float angVelocity;
    public float waveAngle;
    
    float waveTime = 0;
    Vector2 waveVelocity;

    public override void init(float power, Vector2 velocity) {
        base.init(power, velocity);
        this.waveTime = Random.Range(0, Mathf.PI);
        this.waveVelocity = velocity;
        // Applies the first wave offset at once, so the launch frame already follows the wave.
        moveUpdate();
    }
    
    public override void moveUpdate() {
        waveTime += GameTime.Instance.battle.delta;
        // The offset ranges over ±waveAngle/2 around the launch direction; for example, waveAngle
        // 1 swings between 0.5 and -0.5.
        float angle = 0.5f * this.waveAngle * Mathf.Cos(this.angVelocity * waveTime);
        this.rbody.velocity = Util.rotate(this.waveVelocity, angle);
    }
    
    public override void hitEnemy(Enemy enemy) {
        this.attackEnemy(enemy,power);
        GameObject.Destroy(this.gameObject);
    }
}
