/*
 * Makes a player bullet that keeps its launch velocity. When a hit kills the enemy, it bursts into
 * splitCount copies fanned around its current velocity. The copies are clones of this object, so
 * they can split again on their own kills.
 */
using UnityEngine;

public class BulletSplit : Bullet {
    public int splitCount;
    public float splitAngle;

    public override void init(float power, Vector2 velocity) {
        base.init(power, velocity);
    }
    
    public override void moveUpdate() {
    }
    
    public override void hitEnemy(Enemy enemy) {
        this.attackEnemy(enemy,power);
        // If the enemy survives, the bullet is not destroyed and keeps flying.
        if(enemy.getLife() > 0){
            return;
        }
        
        Vector2 velocity = this.rbody.velocity;
        Player player = GameManager.Instance.stage.player;
        
        for(int i = 0;i < splitCount;i++){
            // The fan is centred on the velocity; for example, splitCount 3 and splitAngle a give
            // angles a, 0 and -a.
            float angle = this.splitAngle * (this.splitCount - 1) * 0.5f - i * this.splitAngle;
            GameObject obj = GameObject.Instantiate(this.gameObject, this.transform.position, Quaternion.identity);
            BulletSplit split = obj.GetComponent<BulletSplit>();
            // Each copy travels at half the parent's speed with power factor 1.0.
            split.init(1.0f,Util.rotate(velocity,angle)*0.5f);
            GameObject.Destroy(obj,this.lifetime);
        }
        GameObject.Destroy(gameObject);
    }
    
}
