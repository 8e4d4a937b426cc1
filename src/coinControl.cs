/*
 * Spawns a coin that pops upward, adds its value to the saved "coin" total once it overlaps a
 * collider in layer mask 256, and destroys itself.
 */
using UnityEngine;

public class coinControl : MonoBehaviour {
    public float coin;
    public Rigidbody2D rb2d;
    // Use this for initialization
    public void Init (Transform trs,float value) {
        transform.position = trs.position;
        coin = value;
        // Random sideways speed between -1 and 1, fixed upward speed of 2.
        rb2d.velocity = new Vector2(Random.Range(-1f, 1f), 2f);
    }

    // Update is called once per frame
    void Update () {
        Collider2D col = Physics2D.OverlapCircle(transform.position, 0.16f, 256);
        if (col != null)
        {
            des();

        }
    }
    public void des()
    {
        PlayerPrefs.SetFloat("coin",PlayerPrefs.GetFloat("coin")+ coin);
        Destroy(gameObject);
        AudioControl.Instance.OpenSound("coin");
    }
}
