/*
 * Drives an enemy whose movement and facing act on par, not on its own transform, so the whole par
 * hierarchy chases the player along x. OutAttack and CallDes are public because e7ParControl
 * forwards its calls to them. Removal destroys par.gameObject instead of this object.
 */
using UnityEngine;

public class E7Control : EnemyControl
{
	public Transform par;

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
			if (par.position.x < PlayerControl.Instance.transform.position.x)
			{
				par.eulerAngles = new Vector2(0f, 180f);
			}
			else if (par.position.x > PlayerControl.Instance.transform.position.x)
			{
				par.eulerAngles = new Vector2(0f, 0f);
			}
			// Direction comes from par.right, so rotating par flips movement: at y=180 right.x is
			// about -1 and, scaled by -speed, the motion goes right.
			par.position += new Vector3(par.right.x, 0f, 0f) * -speed * Time.smoothDeltaTime;
			if (Mathf.Abs(par.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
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

	public override void hit(float value)
	{
		// This enemy has no hit state; it reacts only when health reaches 0 or below.
		base.hit(value);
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

	public void OutAttack()
	{
		if (par.position.x < PlayerControl.Instance.transform.position.x)
		{
			par.eulerAngles = new Vector2(0f, 180f);
		}
		else if (par.position.x > PlayerControl.Instance.transform.position.x)
		{
			par.eulerAngles = new Vector2(0f, 0f);
		}
		if (Mathf.Abs(par.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
		{
			// The facing test is measured from par's position and rotation, not this object's.
			if ((PlayerControl.Instance.transform.position.x - par.position.x) / par.right.x < 0f)
			{
				OnAttack();
				return;
			}
		}
		OnRun();
	}

	private void OutHit()
	{
		if (par.position.x < PlayerControl.Instance.transform.position.x)
		{
			par.eulerAngles = new Vector2(0f, 180f);
		}
		else if (par.position.x > PlayerControl.Instance.transform.position.x)
		{
			par.eulerAngles = new Vector2(0f, 0f);
		}
		if (Mathf.Abs(par.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
		{
			OnAttack();
		}
		else
		{
			OnRun();
		}
	}

	public override void die()
	{
		base.die();
		center.gameObject.SetActive(false);
	}

	public void CallDes()
	{
		des();
	}

	protected override void des()
	{
		// Destroying par removes it together with all of its children.
		Object.Destroy(par.gameObject);
	}
}
