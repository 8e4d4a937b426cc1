/*
 * Drives an enemy that walks toward the player along x, switches to attack within distanceAttack,
 * and spawns copies of Arrow set up through bulletE6Control.Init with PosAttack and this enemy.
 * Hits only lower health and may kill it. Neither overload changes enemyState, so damage never
 * interrupts running or attacking. OutAttack and OutHit re-face the player and pick attack or run.
 */
using UnityEngine;

public class E6BatControl : EnemyControl
{
	public GameObject Arrow;

	public Transform PosAttack;

	protected override void DoStart()
	{
		base.DoStart();
		// DoStart calls OutInit so the enemy begins in run with the run clip playing.
		OutInit();
	}

	protected override void DoUpdate()
	{
		base.DoUpdate();
		if (enemyState == EnemyState.run)
		{
			if (base.transform.position.x < PlayerControl.Instance.transform.position.x)
			{
				base.transform.eulerAngles = new Vector2(0f, 180f);
			}
			else if (base.transform.position.x > PlayerControl.Instance.transform.position.x)
			{
				base.transform.eulerAngles = new Vector2(0f, 0f);
			}
			base.transform.position += new Vector3(base.transform.right.x, 0f, 0f) * -speed * Time.smoothDeltaTime;
			if (Mathf.Abs(base.transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
			{
				OnAttack();
			}
		}
	}

	private void CreateBullet()
	{
		GameObject bullet = Instantiate(Arrow);
		// The Arrow prefab must carry bulletE6Control or this line throws.
		bullet.GetComponent<bulletE6Control>().Init(PosAttack, this);
	}

	private void OnRun()
	{
		enemyState = EnemyState.run;
		animator.Play("run", 0, 0f);
	}

	private void OnAttack()
	{
		enemyState = EnemyState.attack;
		animator.Play("attack", 0, 0f);
	}

	protected override void OutInit()
	{
		base.OutInit();
		OnRun();
	}

	public override void hit(float value)
	{
		base.hit(value);
		// There is no hit state here: the current animation keeps playing, and the enemy reacts
		// only to death at health 0 or below.
		if (hpValue <= 0f)
		{
			die();
		}
	}

	public override void hit(float value, bool isFall)
	{
		base.hit(value, isFall);
		if (hpValue <= 0f)
		{
			die();
		}
	}

	private void OutAttack()
	{
		if (base.transform.position.x < PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 180f);
		}
		else if (base.transform.position.x > PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 0f);
		}
		if (Mathf.Abs(base.transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
		{
			// Example: facing right, right.x is about -1; with the player 2 units to the right, 2
			// / -1 = -2, which is below 0, so the enemy attacks.
			if ((PlayerControl.Instance.transform.position.x - base.transform.position.x) / base.transform.right.x < 0f)
			{
				OnAttack();
				return;
			}
		}
		OnRun();
	}

	private void OutHit()
	{
		if (base.transform.position.x < PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 180f);
		}
		else if (base.transform.position.x > PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 0f);
		}
		if (Mathf.Abs(base.transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
		{
			OnAttack();
		}
		else
		{
			OnRun();
		}
	}
}
