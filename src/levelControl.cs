/*
 * Draws one level-select button from saved progress and loads scene "a" with the chosen level when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class levelControl : MonoBehaviour {
    public int index;
    public Image img;
    public Text t;
    public Sprite[] spr;
    public GameObject pau;
	// Use this for initialization
	void Start () {
        // A missing unlock key reads as 0, so only index 0 starts unlocked.
        if (index <= PlayerPrefs.GetInt("unlock"))
        {
            // The stored selection gets sprite 2 and its marker; other unlocked levels get sprite
            // 1, locked ones sprite 0.
            if (index == PlayerPrefs.GetInt("slmap"))
            {
                img.sprite = spr[2];
                pau.SetActive(true);
            }
            else
            {
                img.sprite = spr[1];
                pau.SetActive(false);
            }
            // Labels are one-based, so index 0 shows 1.
            t.text = string.Empty+(index+1);
           
        }
        else
        {
            img.sprite = spr[0];
            t.gameObject.SetActive(false);
            pau.SetActive(false);
        }
	}
   public void clickme()
    {
        if (index < 10)
        {
            PlayerPrefs.SetInt("slmap",index);
            Application.LoadLevel("a");
            if (index == 0)
            {
                ConstantSdk.sdkControl.LogEventFirebase("Play game", "play_level_1");
            }
        }
       
    }
}
