/*
 * Reverses its E6Control's direction whenever a "Player"-tagged collider enters this trigger.
 */
using UnityEngine;

public class attackE6Control : MonoBehaviour
{
    public E6Control e6;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            e6.ChangeDirection();
        }
    }
}
