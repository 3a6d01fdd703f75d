/*
 * Base for enemy projectiles. Awake caches the Rigidbody2D, Start runs init and starts the
 * lifetime countdown, and Update calls moveUpdate each frame on the battle clock. When the
 * lifetime ends, finish, the explosion effect and Destroy run in that order. Touching the
 * Player-tagged collider plays the explosion and calls hit; subclasses decide in hit whether to
 * deal damage and destroy. init, hit, moveUpdate and finish are the hooks subclasses override.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {
    public float power;
    public float lifetime;
    
    public GameObject pclExplode;
    public AudioClip seExplode;
    
    protected float waitDeath;
    protected Rigidbody2D rbody;

    private void Awake() {
        rbody = gameObject.GetComponent<Rigidbody2D>();
    }
    
    // Use this for initialization
    void Start () {
        this.init();
        // initLifeTime also overwrites lifetime, so a time set before Start survives this reset.
        this.waitDeath = this.lifetime;
    }
    
    // Update is called once per frame
    void Update () {
        // Nothing moves or ages while the game is paused by timeScale 0.
        if (Time.timeScale == 0.0f) {
            return;
        }
        this.moveUpdate();
        this.waitDeath -= GameTime.Instance.battle.delta;
        if (this.waitDeath <= 0) {

            this.finish();
            this.playExplode();
            GameObject.Destroy(this.gameObject);
        }
    }
    
    public void playExplode() {
        Util.playParticleSystem(this.pclExplode,this.transform.position, null);
        if (this.seExplode != null) {
            GameManager.Instance.stage.playSe(this.seExplode);
        }
    }
    
    void OnTriggerEnter2D (Collider2D c) {
        if(c.gameObject.tag == "Player"){
            // The explosion plays before hit on every contact, whatever the subclass does in hit.
            this.playExplode();
            this.hit(GameManager.Instance.stage.player);
        }
    }
    
    public void initLifeTime(float time) {
        // Sets both fields, so the countdown and the value Start resets from agree.
        this.waitDeath = this.lifetime = time;
    }
    
    public virtual void initVelocity(float enemyPower,Vector2 velocity){
        // The prefab's power works as a factor on the firing enemy's power; calling this again
        // multiplies it again.
        this.power *= enemyPower;
        this.rbody.velocity = velocity;
    }
    
    public virtual void init(){}
    public virtual void hit(Player player){}
    public virtual void moveUpdate(){}
    public virtual void finish(){}
}
