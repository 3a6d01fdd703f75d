/*
 * Fires a boss's weapons by state. BossGunData holds, for each state, a reload interval, bullet
 * speed, aim threshold and bullet prefab. fire looks up the entry for the boss's current state,
 * and tick counts down its reload, allowing a shot only when the boss is facing the player closely
 * enough. The shot is then passed to shot0, shot1, shotAttack or shotEscape, which subclasses
 * override with their patterns. onChangeBossState lets subclasses reset per-state counters.
 */
using UnityEngine;

[System.Serializable]
public class BossGunData{
    public float interval;
    public float velocity;
    public float aim;
    public GameObject bullet;
    /// <summary>
    /// Seconds until the next shot; init sets it to interval.
    /// </summary>
    float waitReload;
    
    public void init() {
        this.waitReload = this.interval;
    }
    
    public bool tick(Boss boss) {
        // An entry with no bullet never fires.
        if (this.bullet == null) {
            return false;
        }
        this.waitReload -= GameTime.Instance.battle.delta;
        if (this.waitReload <= 0) {
            Vector3 playerPos = GameManager.Instance.stage.player.transform.position;
            Vector2 target = (playerPos - boss.transform.position).normalized;
            // Dot product of the unit direction to the player and the boss's facing; with a unit
            // facing, aim 1 needs near-exact facing, and -1 never blocks.
            float facing = Vector2.Dot(target, boss.getDirection());
            // While the boss is not facing the player, the reload stays at or below zero, so it
            // fires the first frame it faces them.
            if (facing >= this.aim) {
                this.waitReload = this.interval;
                return true;
            }
        }
        return false;
    }
}

public class EnemyGunBoss : EnemyGun {
    public BossGunData[] data;
    
    
    public override void init() {
        foreach(BossGunData d in this.data){
            d.init();
        }
    }
    
    public override void fire(Enemy enemy, GameObject bullet) {
        // Only meant for Boss: the as-cast gives null for other enemies, and the next line would
        // throw.
        Boss boss = enemy as Boss;
        if (boss.state == BossState.Approach) {
            return;
        }
        // data is indexed by state value, so it needs an entry for every state; entry 0 is never
        // used because Approach returned above.
        BossGunData bdata = this.data[(int)boss.state];
        
        if(!bdata.tick(boss)){
            return;
        }
        
        switch (boss.state) {
            case BossState.Shot0:
                this.shot0(enemy, bdata.velocity, bdata.bullet);
                break;
            case BossState.Shot1:
                this.shot1(enemy, bdata.velocity, bdata.bullet);
                break;
            case BossState.Attack:
                this.shotAttack(enemy, bdata.velocity, bdata.bullet);
                break;
            case BossState.Escape:
                this.shotEscape(enemy, bdata.velocity, bdata.bullet);
                break;
        }
    }
    
    /// <summary>
    /// Default does nothing; Boss.changeBossState calls it on every state change.
    /// </summary>
    public virtual void onChangeBossState(Boss boss,BossState current, BossState prev){
    }
    
    public virtual void shot0(Enemy enemy, float velocity, GameObject bullet){
    }
    
    public virtual void shot1(Enemy enemy, float velocity, GameObject bullet){
    }
    
    public virtual void shotAttack(Enemy enemy, float velocity, GameObject bullet){
    }
    
    public virtual void shotEscape(Enemy enemy, float velocity, GameObject bullet){
    }
}
