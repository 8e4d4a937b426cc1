/*
 * Drives a melee enemy with four attacks. indexSkill, from 1 to 4, picks the clip "attack1" to
 * "attack4" and sets distanceAttack from distanattack: entry 0 for skills 1 and 2, entry 1 for
 * skills 3 and 4. Skills 3 and 4 also lunge by setting rb2d's velocity, which OutAttack clears.
 * After a skill 3 or 4, the next roll is limited to 1 or 2, so the lunges never come twice in a
 * row.
 */
using UnityEngine;

public class E8Control : EnemyControl
{
	private int indexSkill;

	public Rigidbody2D rb2d;

	/// <summary>
	/// This array needs at least two entries: index 0 for the short skills and index 1 for the
	/// lunging ones.
	/// </summary>
	public float[] distanattack;

	protected override void DoStart()
	{
		base.DoStart();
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

	private void OnRun()
	{
		enemyState = EnemyState.run;
		animator.Play("run", 0, 0f);
	}

	private void OnAttack()
	{
		enemyState = EnemyState.attack;
		animator.Play("attack" + indexSkill, 0, 0f);
		if (indexSkill >= 3)
		{
			// Facing right, right.x is about -1, which gives a velocity of (3, 1): forward and
			// slightly up.
			rb2d.velocity = new Vector2(base.transform.right.x * -3f, 1f);
		}
	}

	protected override void OutInit()
	{
		base.OutInit();
		// OnRun runs before the roll, but movement happens later in DoUpdate, so the first
		// approach already uses the distance rolled just below.
		OnRun();
		indexSkill = Random.Range(1, 5);
		if (indexSkill < 3)
		{
			distanceAttack = distanattack[0];
		}
		else
		{
			distanceAttack = distanattack[1];
		}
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
		rb2d.velocity = Vector2.zero;
		if (indexSkill >= 3)
		{
			// Integer Random.Range excludes the top value, so this gives 1 or 2, and the roll
			// below gives 1 to 4.
			indexSkill = Random.Range(1, 3);
		}
		else
		{
			indexSkill = Random.Range(1, 5);
		}
		if (indexSkill < 3)
		{
			distanceAttack = distanattack[0];
		}
		else
		{
			distanceAttack = distanattack[1];
		}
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
