/*
 * Shows a countdown bar and number that drop once per second from a given start, then hide the
 * object when finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FillBarControl : MonoBehaviour {

    public Image bar;
    public Text t;
    float currentTime;
    float oriTime;
    void Start()
    {
        gameObject.SetActive(false);
    }
    public void CallStart(float delaytime)
    {
        gameObject.SetActive(true);
        oriTime = delaytime;
        currentTime = delaytime;

        t.text = currentTime + "";
        bar.fillAmount = 1;
        // Stopping older coroutines keeps a restarted countdown from running alongside the
        // previous one.
        StopAllCoroutines();
        StartCoroutine(countDown(delaytime));
    }
    IEnumerator countDown(float delaytime)
    {
        // The cast truncates, so a 5.5 start ticks five times, ending at 0.5 with fill 0.5/5.5
        // before hiding.
        for (int i = 0; i < (int)delaytime; i++)
        {
            yield return new WaitForSeconds(1);
            currentTime--;
            bar.fillAmount = currentTime / oriTime;
            t.text = currentTime + "";
        }
        gameObject.SetActive(false);
    }
}
