/*
 * Drives a melee enemy that chases the player along x and, within distanceAttack, plays one of two
 * attack clips chosen at random each time. The one-argument hit enters the hit state only from run
 * or idle, while the two-argument one interrupts any state. Both call die at health 0 or below.
 * OutAttack and OutHit turn the enemy toward the player and choose attack or run.
 */
using UnityEngine;

public class e2Control : EnemyControl
{
	protected override void DoUpdate()
	{
		base.DoUpdate();
		if (enemyState == EnemyState.run)
		{
			// Equal x keeps the current facing; otherwise the enemy turns toward the player.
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

	private void OnRun()
	{
		enemyState = EnemyState.run;
		animator.Play("run", 0, 0f);
	}

	private void OnAttack()
	{
		enemyState = EnemyState.attack;
		// Integer Random.Range excludes 3, so the clip is "attack1" or "attack2".
		animator.Play("attack" + Random.Range(1, 3), 0, 0f);
	}

	protected override void OutInit()
	{
		base.OutInit();
		OnRun();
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
			// A negative result means the player is on the facing side. With facing just set, only
			// equal x fails, and the enemy runs.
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
			// Unlike OutAttack, there is no facing test here: in range, the enemy attacks straight
			// away.
			OnAttack();
		}
		else
		{
			OnRun();
		}
	}
}
