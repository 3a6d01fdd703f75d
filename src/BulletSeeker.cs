/*
 * Moves a player bullet through a repeating cycle of brake, seek and thrust. init starts the
 * bullet braking against its launch direction. Once its forward speed is used up, it stops and
 * aims at the nearest enemy within hormingRange, or at a random direction if none is found. It
 * then pushes that way for hormingTime and starts braking again.
 */
using UnityEngine;

public class BulletSeeker : Bullet {
    public float force;
    public float breakingForce;
    public float hormingTime;
    public float hormingRange;

    /// <summary>
    /// Direction of the current thrust; braking pushes the opposite way.
    /// </summary>
    Vector2 forceDir;
    bool breaking;
    bool seeking;
    float time;
    
    public override void init(float power, Vector2 velocity) {
        base.init(power, velocity);
        this.breaking = true;
        this.seeking = false;
        this.forceDir = velocity.normalized;
    }

    public override void moveUpdate() {
        if (seeking) {
            GameObject nearestEnemy = GameManager.Instance.stage.findNearestEnemy(this.transform.position,hormingRange);
            if (nearestEnemy == null) {
                this.forceDir = Util.randomOnCircle(1.0f);
            }
            else {
                this.forceDir = (nearestEnemy.transform.position - this.transform.position).normalized;
            }
            // Seeking lasts a single frame: after choosing a direction, the bullet goes straight
            // to thrusting.
            this.seeking = false;
            this.breaking = false;
            this.time = this.hormingTime;
        }
        else if (breaking) {
            // The dot product is the speed along forceDir; at zero or below, the bullet has
            // stopped moving forward, so the velocity is cleared before it can drift backwards.
            float d = Vector2.Dot(forceDir, rbody.velocity);
            if (d <= 0) {
                this.seeking = true;
                rbody.velocity = Vector2.zero;
            }
            else {
                rbody.AddForce(-forceDir * breakingForce);
            }
        }
        else {
            // When the thrust time runs out, braking begins against the same forceDir, so the
            // cycle repeats.
            time -= GameTime.Instance.battle.delta;
            if (time <= 0) {
                breaking = true;
            }
            else {
                rbody.AddForce(forceDir * force);
            }
        }
    }
    
    public override void hitEnemy(Enemy enemy) {
        this.attackEnemy(enemy,power);
        GameObject.Destroy(this.gameObject);
    }
}
