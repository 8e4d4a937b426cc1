/*
 * Hits the player with the linked enemy's current damage whenever a Player-tagged collider enters.
 */
using UnityEngine;

public class hitPlayerControl : MonoBehaviour {
    public EnemyControl e;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerControl.Instance.hit(e.damageCurrent);
        }
    }
  
   
}
