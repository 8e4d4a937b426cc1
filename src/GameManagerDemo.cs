using UnityEngine;
using UnityEngine.UI;

public class GameManagerDemo : MonoBehaviour
{
    public static GameManagerDemo Instance;
    public GameObject go;
    public GameObject win;
    public Text enemyText;
    public GameObject txt;
    void Awake()
    {
        Instance = this;
    }
    public void WinCall()
    {
        win.SetActive(true);
    }
    public void ChangeTextEnemy(int current, int count)
    {
        enemyText.text = current + "/" + count;
    }
    public void CreateTxt(Transform center, float value, bool isPl)
    {
        GameObject obj = Instantiate(txt);
        obj.GetComponent<hpTxtControl>().Init(center.position, value, isPl);
    }
}
