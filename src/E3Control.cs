/*
 * Drives a ranged enemy that walks toward the player along x and enters its attack state within
 * distanceAttack. CallBullet spawns a copy of Arrow and hands it PosAttack and this enemy through
 * arrowE3Control.Init. DoStart calls OutInit so the enemy starts in run. Movement, facing and the
 * choice between run and attack in OutAttack and OutHit follow enemyState, and there is no
 * position clamp.
 */
using UnityEngine;

public class E3Control : EnemyControl
{
	public GameObject Arrow;

	public Transform PosAttack;

	protected override void DoStart()
	{
		base.DoStart();
		// OutInit runs the base setup first, then OnRun sets run and restarts the run clip from
		// time 0.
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
			// smoothDeltaTime gives a smoothed frame time, so the step is speed units per second
			// along x only; y and z are untouched.
			base.transform.position += new Vector3(base.transform.right.x, 0f, 0f) * -speed * Time.smoothDeltaTime;
			if (Mathf.Abs(base.transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
			{
				OnAttack();
			}
		}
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

	private void CallBullet()
	{
		GameObject arrow = Instantiate(Arrow);
		// The Arrow prefab must carry arrowE3Control, otherwise GetComponent returns null and the
		// Init call throws.
		arrow.GetComponent<arrowE3Control>().Init(PosAttack, this);
	}

	public override void hit(float value)
	{
		base.hit(value);
		if (enemyState == EnemyState.run || enemyState == EnemyState.idle)
		{
			if (hpValue > 0f)
			{
				enemyState = EnemyState.hit;
				animator.Play("hit", 0, 0f);
			}
		}
		if (hpValue <= 0f)
		{
			die();
		}
	}

	public override void hit(float value, bool isFall)
	{
		// This overload interrupts any state, attack included, while health stays above 0.
		base.hit(value, isFall);
		if (hpValue > 0f)
		{
			enemyState = EnemyState.hit;
			animator.Play("hit", 0, 0f);
		}
		else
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
			// Facing was just set toward the player, so only equal x gives 0 here and sends the
			// enemy back to run.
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
