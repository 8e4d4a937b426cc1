/*
 * Spawns enemy waves from a text map chosen by the "slmap" preference once this object's x reaches
 * the trigger point CreateQuai. Each map line is a section of ';'-separated waves, each wave a
 * ','-separated list of indices into Enemy. CheckEnemy counts one enemy per call and reads the
 * next wave when the count reaches the wave's size. A finished section moves the trigger 15 units
 * on and widens the camera; a finished map calls the win.
 */
using UnityEngine;

public class CreateEnemyControl : MonoBehaviour
{
    public static CreateEnemyControl Instance;
    public GameObject[] Enemy;
    int countTurn;
    int countMap;
    public float CreateQuai;
    int CountEnemy;
    int currentEnemy;
    bool isCreate;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Starts at -1 so the first ReadMap increment selects wave 0.
        countTurn = -1;
        countMap = 0;
        isCreate = false;
        CountEnemy = 0;
        currentEnemy = 0;
        CreateQuai = 10;
    }
    // Update is called once per frame
    void Update()
    {
        // isCreate keeps a section from starting twice; ReadMap clears it once the next section is
        // ready.
        if (transform.position.x >= CreateQuai && !isCreate)
        {
            isCreate = true;
            CameraControl.Instance.minX = CreateQuai - 4;
            ReadMap();

        }
    }
    public void ReadMap()
    {
        if (GameManagerDemo.Instance.go.activeInHierarchy)
        {
            GameManagerDemo.Instance.go.SetActive(false);
        }
        countTurn++;
        TextAsset mapAsset = Resources.Load("map" + (PlayerPrefs.GetInt("slmap") + 1)) as TextAsset;
        string[] map = mapAsset.text.Split('\n');
        if (countMap >= map.Length)
        {
            GameManagerDemo.Instance.WinCall();
            PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock", 1) + 1);
            return;
        }
        string[] waves = map[countMap].Split(';');
        // Past the last wave of this line: for the line "0,1;2" this happens on the third call,
        // when countTurn reaches 2.
        if (countTurn >= waves.Length)
        {
            countTurn = -1;
            countMap++;
            if (countMap >= map.Length)
            {
                Invoke("win", 1.5f);

            }
            else
            {
                CreateQuai += 15;
                currentEnemy = 0;
                CameraControl.Instance.MaxX = CreateQuai + 5;
                isCreate = false;
            }
            GameManagerDemo.Instance.go.SetActive(true);
        }
        else
        {
            string[] wave = waves[countTurn].Split(',');
            CountEnemy = wave.Length;
            for (int i = 0; i < wave.Length; i++)
            {
                GameObject go = Instantiate(Enemy[System.Convert.ToInt32(wave[i])]);
                // Each enemy gets a random x within 8 units of the trigger point.
                go.GetComponent<EnemyControl>().Init(Random.Range(CreateQuai-8, CreateQuai+8), CreateQuai);
            }

        }
    }
    void win()
    {

        GameManagerDemo.Instance.WinCall();
        if (PlayerPrefs.GetInt("slmap") == PlayerPrefs.GetInt("unlock"))
        {
            PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock") + 1);
        }
    }
    public void CheckEnemy()
    {
        currentEnemy++;
        GameManagerDemo.Instance.ChangeTextEnemy(currentEnemy,CountEnemy);
        if (currentEnemy == CountEnemy)
        {
            currentEnemy = 0;
            ReadMap();
        }
    }

}
