using UnityEngine;

/// <summary>
/// Each frame, sets the velocity to the launch velocity rotated by a fresh random angle within
/// ±angle. The bullet jitters around its launch line, and its speed never changes.
/// </summary>
public class EnemyBulletRandom : EnemyBullet {
    public float angle;

    /// <summary>
    /// Reference velocity kept from launch; each random turn starts from it, so offsets do not add
    /// up.
    /// </summary>
    Vector2 centerVelocity;
    
    public override void initVelocity(float power, Vector2 velocity) {
        base.initVelocity(power,velocity);
        this.centerVelocity = velocity;
    }
    
    public override void moveUpdate() {
        float a = Random.Range(-angle, angle);
        this.rbody.velocity = Util.rotate(this.centerVelocity, a);
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
