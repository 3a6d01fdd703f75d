/*
 * Base enemy built on DragonBase. It finds its EnemyMotion and EnemyGun components on awake; each
 * frame the motion moves it and the gun fires. damage lowers life, shows a number and flashes the
 * body for 0.1 s. A normal enemy at zero life goes to kill, which grants drops, coins, gauge and
 * the kill achievement, then destroys the object. The stage's boss at zero life ends the stage
 * through gameClear instead. setLevel and setBossLevel scale coins, power and life before the
 * enemy fights.
 */
using UnityEngine;

public class Enemy : DragonBase {
    /// <summary>
    /// Amount added to the player's gauge, without its limit, when this enemy is killed.
    /// </summary>
    public int deadGage = 4;
    public int coin;

    public GameObject pclDeath;
    /// <summary>
    /// Taken from the same GameObject on awake, or replaced by SetMotion; updateMove and initAlign
    /// require it to be set.
    /// </summary>
    protected EnemyMotion motion;
    protected EnemyGun gun;
    public GameObject bullet;
    
    public Color damagedColor;

    public float attackRange;
    public GameObject item;
    
    bool damaged;
    float waitDamaged;

    /// <summary>
    /// Kept up to date by Unity's visibility callbacks at the bottom of the class.
    /// </summary>
    public bool isRendered {get;private set;}

    public bool isBoss {
        get { return GameManager.Instance.stage.boss == this; }
    }
    
    protected override void awakeDragon(){
        this.motion = GetComponent<EnemyMotion>();
        this.gun = GetComponent<EnemyGun>();
    }

    public void SetMotion(EnemyMotion _motion)
    {
        // A null motion is ignored, so the current one stays.
        if(_motion == null)
            return;

        this.motion = _motion;
    }

    protected override void initDragon() {
        this.waitDamaged = 0;
        this.damaged = false;
    }



    /// <summary>
    /// Worked example: level 2 and clearMedal 0 give coin ×1.4, power ×0.95 then ×0.75 = ×0.7125,
    /// and life ×0.95 then ×0.75. Each clear medal counts as 50 levels for coin, 100 for power and
    /// 300 for life.
    /// </summary>
    public void setLevel(int level,int clearMedal) {

        // The cast truncates, so coin rounds down.
        this.coin = (int)(this.coin * (1.0f + 0.2f * (level + 50 * clearMedal)));
        this.power = this.power * (1.0f + 0.45f * (level + 100 * clearMedal)) * 0.5f;

        float maxLife = this.maxLife * (1.0f + 0.45f * (level + 300 * clearMedal)) * 0.5f;
        // Levels 4 and below get a further 25% cut to both life and power.
        if (level <= 4) {
            maxLife *= 0.75f;
            this.power *= 0.75f;
        }

        this.initLife(maxLife);
    }

    public void setBossLevel(int level, int clearMedal){
        this.coin = (int)(this.coin * (1.0f + 0.2f * (level + 100 * clearMedal)));
        // Unlike setLevel, power here is not halved by level, and each clear medal adds a flat 50
        // to power.
        this.power = this.power * (1.0f + 0.45f * level) + 100 * clearMedal * 0.5f;

        float maxLife = this.maxLife * (1.0f + 0.45f * (level + 300 * clearMedal)) * 0.5f;

        if (level <= 4) {
            maxLife *= 0.75f;
            this.power *= 0.75f;
        }

        this.initLife(maxLife);
    }


    public void initAlign(Enemy leader,int index){
        this.motion.initAlign(this,leader,index);
    }
    
    
    public virtual void kill(){
        AchievementController.UpdatePropertyOne(EnumAchievePropertyType.KillEnemyCount);

        Stage stage = GameManager.Instance.stage;
        stage.playSeEnemyDeath();
        
        Util.playParticleSystem(this.pclDeath,this.transform.position,null);
        if(this.item != null){
            stage.makeItem(this.item,this.transform.position);
        }
        
        // Example: PowerUpDropRate 10 with PowerUpDropCount 0 drops a power-up when defeatCount
        // reaches 10, then 20. The check runs before countDefeat records this kill.
        if (stage.defeatCount == stage.PowerUpDropRate * (stage.PowerUpDropCount + 1))
        {
            stage.makeItem(stage.PoweruUpItem, this.transform.position);
            stage.PowerUpDropCount += 1;
        }

        stage.countDefeat(this.coin);

        // About a 15% chance of a soul item per kill.
        float r = Random.Range(0.0f, 1.0f);
        if (r < 0.15f) {
            GameManager.Instance.stage.makeSoulItem(this.transform.position);
        }
        
        GameManager.Instance.stage.player.addGageNoLimit(deadGage);
        
        GameObject.Destroy(this.gameObject);
    }
    
    public virtual void damage(float value){
        // An enemy that an earlier hit killed waits for its Destroy at the end of the frame; later
        // hits of that frame find it at zero life and give no second kill.
        if (!this.isBoss && this.getLife() <= 0) return;
        this.addLife(-value);
        
        GameManager.Instance.stage.showDamageNum(value, this.transform);
        // The boss at zero life ends the stage; it gets no kill rewards and no damage flash.
        if (this.isBoss) {
            GameManager.Instance.stage.updateBossLife();
            if (this.getLife() <= 0) {
                GameManager.Instance.stage.gameClear();
                return;
            }
        }
        else if (this.getLife() <= 0) {
            this.kill();
            return;
        }
        
        if (this.isBoss) {
            GameManager.Instance.stage.playSe(GameManager.Instance.stage.seBossDamage);
        }
        else {
            GameManager.Instance.stage.playSe(GameManager.Instance.stage.seEnemyDamage);
        }
        
        // The flash lasts 0.1 s of battle time; updateMove restores white when it runs out.
        this.damaged = true;
        this.waitDamaged = 0.1f;
        Util.setMaterialColor(this.gameObject, this.damagedColor);
    }

    protected override void updateMove(){
        if(damaged) {
            this.waitDamaged -= GameTime.Instance.battle.delta;
            if(this.waitDamaged <= 0) {
                this.damaged = false;
                Util.setMaterialColor(this.gameObject, Color.white);
            }
        }
        
        this.motion.move(this);
    }

    protected override void updateFire(){
        this.gun.fire(this, this.bullet);
    }
    
    /// <summary>
    /// Stay fires on every physics step while the bodies overlap, so contact hurts the player and
    /// this enemy each step. The boss takes no contact damage.
    /// </summary>
    void OnTriggerStay2D (Collider2D c) {
        if(c.gameObject.tag == "Player"){
            Player player = GameManager.Instance.stage.player;
            
            player.damage(this.power,this.transform.position);
            if(!this.isBoss)
                this.damage(player.power);
        }
    }
    
    void OnBecameInvisible(){
        this.isRendered = false;
    }
    
    void OnBecameVisible(){
        this.isRendered = true;
    }
}
