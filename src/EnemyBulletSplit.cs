/*
 * Makes an enemy bullet that, when its lifetime ends, bursts into splitCount clones. The clones
 * are spread evenly around a full turn, the first one aimed at the player, and all keep the
 * parent's current speed. Each clone lives lifetime × lifeFactor, and splitting stops once that
 * would be minLifeTime or less. Example: lifetime 4, lifeFactor 0.5 and minLifeTime 1 give
 * children of 2 s, which end without splitting because 1 ≤ 1.
 */
using UnityEngine;

public class EnemyBulletSplit : EnemyBullet {
    public int splitCount;
    public float minLifeTime;
    public float lifeFactor;
    
    public override void initVelocity(float enemyPower,Vector2 velocity) {
        base.initVelocity(enemyPower,velocity);
    }
    
    public override void hit(Player player){
        player.damage(this.power, this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
    
    public override void finish() {
        float lifeTime = this.lifetime * lifeFactor;
        if (lifeTime <= this.minLifeTime) {
            return;
        }
        
        Player player = GameManager.Instance.stage.player;
        Vector2 target = ((Vector2)(player.transform.position - this.transform.position)).normalized;
        float speed = this.rbody.velocity.magnitude;
        
        // With splitCount 0, the loop does nothing, and the division inside it never runs.
        for(int i = 0;i < this.splitCount;i++){
            float angle = i * 2.0f * Mathf.PI / this.splitCount;
            GameObject obj = GameObject.Instantiate(this.gameObject,this.transform.position,Quaternion.identity);
            EnemyBullet split = obj.GetComponent<EnemyBullet>();
            // The lifetime is set before the clone's Start runs, and Start keeps it.
            split.initLifeTime(lifeTime);
            // A factor of 1.0 leaves the clone's power as it was on the parent.
            split.initVelocity(1.0f,speed * Util.rotate(target,angle));
        }
    }
}
