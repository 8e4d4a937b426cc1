/*
 * Drives a melee enemy that walks toward the player along x, switches to attack within
 * distanceAttack, and is kept within 10 units of poslock. enemyState is set by OnRun, OnAttack and
 * the hit overloads, and it decides whether DoUpdate moves the enemy. OutAttack and OutHit turn
 * the enemy toward the player and choose attack or run.
 */
using UnityEngine;

public class E1Control : EnemyControl
{
	protected override void DoUpdate()
	{
		base.DoUpdate();
		if (enemyState == EnemyState.run)
		{
			// At y=180 transform.right.x is about -1, so the move below, scaled by -speed, heads
			// right toward the player; at y=0 it heads left.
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
		// This is applied in every state; with poslock 5, x stays in [-5, 15].
		base.transform.position = new Vector3(Mathf.Clamp(base.transform.position.x, poslock - 10f, poslock + 10f), base.transform.position.y, base.transform.position.z);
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
		// Only run or idle switches to hit, so this overload leaves an attack running.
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
			// A negative ratio puts the player on the side the enemy faces. Facing was just set,
			// so this fails only at equal x, where 0 divided by ±1 is not below 0, and the enemy
			// runs instead.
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
