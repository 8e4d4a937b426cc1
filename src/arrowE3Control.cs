/*
 * Fires a projectile along a given transform's right at 10 units per second, damaging the player
 * on contact by the owner's damageCurrent.
 */
using UnityEngine;

public class arrowE3Control : MonoBehaviour
{
    public Rigidbody2D rb2d;
    public EnemyControl h;
    // Use this for initialization
    public void Init(Transform trs, EnemyControl e)
    {
        transform.position = trs.position;
        transform.right = trs.right;
        rb2d.velocity = trs.right * 10;
        h = e;
    }

    // Update is called once per frame
    void Update()
    {
        // Points the sprite opposite its velocity each frame so it follows its path.
        transform.right = -rb2d.velocity;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && h != null)
        {
            PlayerControl.Instance.hit(h.damageCurrent);
            Destroy(gameObject);
        }
    }
}
