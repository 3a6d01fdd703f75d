/*
 * Makes an enemy bullet that turns its velocity by a fixed rate each frame, so it flies in a
 * circle at constant speed. It damages the player and disappears on contact.
 */
using UnityEngine;

public class EnemyBulletSpin : EnemyBullet {
    public bool toRight;
    public bool randomSpin;
    public float angVelocity;

    public override void initVelocity(float power,Vector2 velocity) {
        base.initVelocity(power,velocity);
        if(randomSpin){
            // The integer overload returns 0 or 1, so each direction has an even chance;
            // randomSpin overrides the toRight set on the prefab.
            toRight = Random.Range(0,2) == 1;
        }
        if(toRight){
            // A positive angVelocity turns one way, and toRight flips its sign to turn the other.
            this.angVelocity *= -1;
        }
    }
    
    public override void moveUpdate() {
        float a = angVelocity * GameTime.Instance.battle.delta;
        this.rbody.velocity = Util.rotate(this.rbody.velocity,a);
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
