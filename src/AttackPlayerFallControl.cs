/*
 * Damages entering "enemy" colliders by currentdame, passing true as EnemyControl.hit's second
 * argument.
 */
using UnityEngine;

public class AttackPlayerFallControl : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "enemy")
        {
            col.gameObject.GetComponent<EnemyControl>().hit(PlayerControl.Instance.currentdame,true);
        }
    }
}
