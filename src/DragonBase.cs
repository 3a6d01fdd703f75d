/*
 * Base for a steered 2D body driven by a Rigidbody2D. Callers set a facing and a movement force
 * through move and look, and Update applies them each frame using battle time. Update runs a fixed
 * order: it returns early when stopped, paused or when updateForced takes over; otherwise it runs
 * updateMove, turns toward the facing, applies force and caps the speed, then calls updateFire,
 * updateAnim and onUpdate. Subclasses hook in through awakeDragon, initDragon and these virtual
 * steps.
 */
using UnityEngine;

public class DragonBase : MonoBehaviour
{
    AccValue maxVel_ = new AccValue();
    LerpRot2d rot_ = new LerpRot2d();
    float life_;

	public Vector2 gunDelta;

	/// <summary>
	/// 銃の発射位置
	/// </summary>
	/// <value>銃の発射位置</value>
	public Vector2 gunPoint
	{
		get {
			// gunDelta is a local offset, so the point follows the body's position, rotation and
			// scale.
			return calcWorldPoint(gunDelta);
		}
	}
	/// <summary>
	/// 指定した位置をワールド座標に変換
	/// </summary>
	public Vector2 calcWorldPoint(Vector2 local)
	{
		return transform.TransformPoint(local);
	}

	public float power;
    public float maxLife;
    public float maxVelocity;
    public float maxAngVelocity;
    public float moveAcc;
    Vector2 force_;
    float acc_;
    bool applyForced = false;
    float applyForceTime;
    Vector2 additionalForce;
    bool aligned;
    bool stopped = false;
    Rigidbody2D rbody;
    protected Animator anim;

    void Awake()
    {
        rbody = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        awakeDragon();
    }

    void Start()
    {
        // Start reloads the speed cap and acceleration from the inspector values, so a
        // setMaxVelocity call made before Start is replaced.
        life_ = maxLife;
        rot_.setAngularVelocity(maxAngVelocity);
        initDragon();
        maxVel_.setValue(maxVelocity);
        acc_ = moveAcc;
        applyForced = false;
        stopped = false;
    }

    protected virtual void awakeDragon()
    {
    }

    protected virtual void initDragon()
    {
    }

    // ==== 操作したいクラスのインターフェイス ====

    public bool isAligned()
    {
        return aligned;
    }

    public void setAligned(bool aligned)
    {
        this.aligned = aligned;
    }

    public void initLife(float life)
    {
        // Sets both the cap and the current value, so later setLife calls clamp to this new
        // maximum.
        life_ = maxLife = life;
    }

    public float getLife()
    {
        return life_;
    }

    public void addLife(float value)
    {
        setLife(life_ + value);
    }

    public void setLife(float value)
    {
        // Life stays within 0..maxLife. For example, with maxLife 10 and life 8, addLife(5) leaves
        // 10 and addLife(-20) leaves 0.
        life_ = Mathf.Clamp(value, 0f, maxLife);
    }

    public void setDirection(Vector2 d)
    {
        rot_.look(d);
    }

    public Vector2 getDirection()
    {
        return rot_.direction;
    }
    
    /// <summary>
	/// 自分から見た銃座の方向を取得
	/// </summary>
	public Vector2 getTargetDirection()
	{
		// Unit vector from the body's origin toward the gun point; it is zero when gunDelta is
		// zero.
		return (gunPoint - (Vector2)transform.position).normalized;
	}

	public void resetDirection(Vector2 d)
    {
        rot_.reset(d);
    }

    public void resetDirection()
    {
        rot_.reset();
    }

    public void move(Vector2 direction)
    {
        // A zero direction keeps the current facing and also sets the force to zero.
        if (direction.sqrMagnitude > 0) setDirection(direction);
        // The force magnitude is always acc_, whatever the length of direction.
        force_ = direction.normalized * acc_;
    }

	public void moveTo(Vector2 target)
	{
		move(target - (Vector2)transform.position);
	}

    public void moveNoLook(Vector2 direction)
    {
        force_ = direction.normalized * acc_;
    }

    public void look(Vector2 direction)
    {
        setDirection(direction);
    }

	public void lookAt(Vector2 target)
	{
		setDirection(target - (Vector2)transform.position);
	}

    public void resetForce()
    {
        force_ = Vector2.zero;
    }

    /// <summary>
    /// The extra force is added on top of force_ until the duration runs out; with the default of 0
    /// it is applied for a single update.
    /// </summary>
    public void applyForce(Vector2 force, float duration = 0)
    {
        applyForced = true;
        applyForceTime = duration;
        additionalForce = force;
    }

    public Vector2 getVelocity()
    {
        return rbody.velocity;
    }

    public void setVelocity(float velocity)
    {
        // Changes only the speed and keeps the heading; a body at rest stays at rest because its
        // normalized velocity is zero.
        setVelocity(rbody.velocity.normalized * velocity);
    }

    public void setVelocity(Vector2 velocity)
    {
        rbody.velocity = velocity;
    }

    public void resetVelocity()
    {
        setVelocity(Vector2.zero);
    }

    public void stop(bool enabled)
    {
        stopped = enabled;
        // Stopping zeroes the velocity at once, and Update then skips everything until stop(false)
        // is called.
        if (stopped) {
            rbody.velocity = Vector3.zero;
        }
    }

    public void setMaxVelocity(float maxVelocity, float acc)
    {
        maxVel_.setValue(maxVelocity);
        acc_ = acc;
    }

    public void resetMaxVelocity()
    {
        maxVel_.setValue(maxVelocity);
        acc_ = moveAcc;
    }

    // ==== 継承先で必要に応じて定義する可能性がある関数 ====

    protected virtual bool updateForced()
    {
        // 自分の制御を行わない場合はtrueを返すことで
        // updateMove()等の実行を省略できる
        return false;
    }

    protected virtual void updateMove()
    {
    }

    protected virtual void updateFire()
    {
    }

    protected virtual void updateAnim()
    {
        // Sets dir to -1 while turning left, 1 while turning right, and 0 otherwise.
        if(rot_.isRotatingToLeft()) {
			anim.SetInteger("dir", -1);
		}
		else if(rot_.isRotatingToRight()) {
			anim.SetInteger("dir", 1);
		}
		else {
			anim.SetInteger("dir", 0);
		}
    }

    protected virtual void onUpdate() {
    }

    void Update()
    {
        if (stopped) return;
		// Also pauses while Unity's time scale is zero.
		if(Time.timeScale == 0) return;
		if (updateForced()) {
			return ;
		}

        updateMove();
        rot_.update(GameTime.Instance.battle.delta);
        gameObject.transform.rotation = rot_.rotation;
		// While aligned, no force or speed cap is applied here, but rotation, firing and animation
		// still run.
		if (!aligned) {
			if (applyForced) {
				applyForceTime -= GameTime.Instance.battle.delta;
				if (applyForceTime <= 0) {
					applyForced = false;
				}
				rbody.AddForce(force_ + additionalForce);
			} else {
				rbody.AddForce(force_);
			}
			maxVel_.update(GameTime.Instance.battle.delta);
			var vel = rbody.velocity.magnitude;
			// A speed at or above the cap is set back to the cap without changing direction.
			if (vel >= maxVel_.value) {
				setVelocity(maxVel_.value);
			}
		}
        updateFire();
        updateAnim();

        onUpdate();
    }
}
