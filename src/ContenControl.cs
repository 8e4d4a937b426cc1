/*
 * Slides a content panel so child number index sits where child 0 started; next and previous cycle
 * index through 0, 1 and 2.
 */
using UnityEngine;

public class ContenControl : MonoBehaviour {
    public int index;
    public Transform contnetView;
    Vector3 StartPos;

    // Use this for initialization
    void Start () {
        StartPos = contnetView.localPosition;
    }

    // Update is called once per frame
    void Update () {
        // Moves halfway to the target each frame; if child 1 is 10 units right of child 0, index 1
        // settles the panel 10 units left of its start.
        contnetView.localPosition = Vector3.Lerp(contnetView.localPosition, StartPos - (contnetView.GetChild(index).localPosition - contnetView.GetChild(0).localPosition), 0.5f);
    }
    public void next()
    {
        index += 1;
        AudioControl.Instance.OpenSound("bt");
        if (index > 2)
        {
            index = 0;
        }
    }
    public void previous()
    {
        index -= 1;
        AudioControl.Instance.OpenSound("bt");
        if (index < 0)
        {
            index = 2;
        }
    }
}
