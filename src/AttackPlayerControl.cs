/*
 * Damages any entering "enemy"-tagged collider's EnemyControl by the player's currentdame value.
 */
using UnityEngine;

public class AttackPlayerControl : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "enemy")
        {
            col.gameObject.GetComponent<EnemyControl>().hit(PlayerControl.Instance.currentdame);
        }
    }
}
