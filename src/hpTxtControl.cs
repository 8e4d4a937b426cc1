/*
 * Sets up a floating damage label at a world position, showing the value with a minus sign, in red
 * for the player.
 */
using UnityEngine;
using UnityEngine.UI;
public class hpTxtControl : MonoBehaviour {
    public Text tz;
    public void Init(Vector3 pos, float value, bool isPl)
    {
        Debug.Log(pos);
        tz.text = "-" + value;
        transform.position = pos;
        if (isPl)
        {
            tz.color = Color.red;
        }
        
    }
    void des()
    {
        Destroy(gameObject);
    }
}
