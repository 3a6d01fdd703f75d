/*
 * Keeps its launch velocity, then damages the player and disappears on contact.
 */
using UnityEngine;

public class EnemyBulletNormal : EnemyBullet {
    public override void hit(Player player){
        player.damage(this.power,this.transform.position);
        GameObject.Destroy(this.gameObject);
    }
}
