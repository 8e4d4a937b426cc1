/*
 * Forwards OutAttack and des from this object to its E7Control.
 */
using UnityEngine;

public class e7ParControl : MonoBehaviour
{
	public E7Control e7;

	public void OutAttack()
	{
		e7.OutAttack();
	}

	public void des()
	{
		e7.CallDes();
	}
}
