using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public static PlayerControl Instance;
    public float currentdame;
    public float hp;
    float hpValue;
    void Awake()
    {
        Instance = this;
        hpValue = hp;
    }
    public void hit(float value)
    {
        hpValue -= value;
        hpPlayerControl.Instance.Change(hpValue / hp);
        GameManagerDemo.Instance.CreateTxt(transform, value, true);
        CameraControl.Instance.Shake();
    }
}
