/*
 * Keeps the last-awakened instance in a static field so other code can set the player's health bar
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;
public class hpPlayerControl : MonoBehaviour {
    public static hpPlayerControl Instance;
    public Image br;
	// Use this for initialization
	void Awake () {
        Instance = this;
	}
   public void Change(float value)
    {
        br.fillAmount = value;
        
    }
	
}
