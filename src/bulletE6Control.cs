/*
 * Aims once at the player's position when initialised, then flies straight that way and damages
 * the player by the owner's damageCurrent.
 */
using UnityEngine;

public class bulletE6Control : MonoBehaviour {
    public float speed;
    public EnemyControl h;
    // Use this for initialization
    public void Init (Transform trs,EnemyControl e) {
        transform.position = trs.position;
        transform.right = PlayerControl.Instance.transform.position-trs.position;
        h = e;
    }

    // Update is called once per frame
    void Update () {
        // Frame-rate independent: moves speed units per second along the aimed direction.
        transform.position += transform.right*speed*Time.smoothDeltaTime;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player" && h != null)
        {
            PlayerControl.Instance.hit(h.damageCurrent);
            Destroy(gameObject);
        }
    }
}
