/*
 * Drives an enemy that walks straight in the direction it faces without chasing the player. It
 * faces the player once in DoStart and turns around only when ChangeDirection schedules
 * RotationThis. Dying also hides center.
 */
using UnityEngine;

public class E6Control : EnemyControl
{
	protected override void DoStart()
	{
		base.DoStart();
		OutInit();
		if (base.transform.position.x < PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 180f);
		}
		else if (base.transform.position.x > PlayerControl.Instance.transform.position.x)
		{
			base.transform.eulerAngles = new Vector2(0f, 0f);
		}
	}

	protected override void OutInit()
	{
		base.OutInit();
		enemyState = EnemyState.run;
		animator.Play("run", 0, 0f);
	}

	protected override void DoUpdate()
	{
		base.DoUpdate();
		if (enemyState == EnemyState.run)
		{
			base.transform.position += new Vector3(base.transform.right.x, 0f, 0f) * -speed * Time.smoothDeltaTime;
		}
	}

	public override void hit(float value)
	{
		base.hit(value);
		if (hpValue <= 0f)
		{
			die();
		}
	}

	public void ChangeDirection()
	{
		CancelInvoke("RotationThis");
		// Invoke finds RotationThis by name, so renaming that method breaks the flip. Cancelling
		// first keeps only the latest of repeated calls pending, 0.8 to 2 seconds ahead.
		Invoke("RotationThis", Random.Range(0.8f, 2f));
	}

	private void RotationThis()
	{
		if (base.transform.eulerAngles.y == 0f)
		{
			base.transform.eulerAngles = new Vector2(0f, 180f);
		}
		else
		{
			base.transform.eulerAngles = Vector2.zero;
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

	public override void die()
	{
		base.die();
		center.gameObject.SetActive(false);
	}
}
