/*
 * Keeps a static Instance and manages a panel, which is this object's first child. Start hides the
 * panel and collects its children for GetEmodiObj. SendEmodi passes the chosen id to
 * PUNRaceManager and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmodiManager : MonoBehaviour
{
    GameObject EmodiPanel;

    public Transform[] EmodiObjs;

    public static EmodiManager Instance;
    private void Awake()
    {
        // If several instances wake, the last one to run Awake is kept.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        EmodiPanel = transform.GetChild(0).gameObject;
        EmodiPanel.SetActive(false);
        // Replaces any array set in the inspector with the panel's children.
        EmodiObjs = new Transform[transform.GetChild(0).childCount];
        for (int i = 0; i < EmodiObjs.Length; i++)
        {
            EmodiObjs[i] = transform.GetChild(0).GetChild(i);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ToggleEmodi()
    {
        EmodiPanel.SetActive(!EmodiPanel.activeSelf);
    }

    public void SendEmodi(int id)
    {
        PUNRaceManager.instance.SendEmodiToRemote(id);
        EmodiPanel.SetActive(false);
    }

    public Transform GetEmodiObj(int i)
    {
        // Null until Start runs; only indexes past the end are checked.
        if (EmodiObjs != null)
        {
            if (i >= EmodiObjs.Length) return null;
            return EmodiObjs[i];
        }
        return null;
    }
}
