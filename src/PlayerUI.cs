using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour {
    public Image[] unitImage;
    public Text ProfileName;
    public Image ProfileImage;
    public Image EmodiImage;
    public Sprite[] EmodiTextures;

    public GameObject dButton;
    public Animator dAnimator;
    private static int debugRollCount = 0;
    public Sprite[] NumberSp;
    int TurnNumber;
    bool bRolling;

	// Use this for initialization
	void Start () {
        dAnimator = dButton.GetComponent<Animator>();
        InitPlayerUI();
        if(EmodiImage!=null)
            EmodiImage.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void SetPlayerName(string name)
    {
        ProfileName.text = name;
    }

    public void ShowInactiveRoll(int num)
    {
        dAnimator.enabled = true;
        dAnimator.Play(0);        
        StartCoroutine(ShowInactiveNumber(0.5f, num));
    }

    IEnumerator ShowInactiveNumber(float dt, int num)
    {
        yield return new WaitForSeconds(dt);

        dAnimator.enabled = false;
        dButton.GetComponent<Image>().sprite = NumberSp[num-1];
        unitImage[TurnNumber].sprite = NumberSp[num-1];
        unitImage[TurnNumber].gameObject.SetActive(true);
        ProfileName.gameObject.SetActive(false);
        TurnNumber++;
        if (TurnNumber >= 3)
        {
            TurnNumber = 0;
        }
    }

    public void SetUnitImages(int[] num, int length)
    {
        for (int i=0; i<unitImage.Length; i++)
        {
            unitImage[i].gameObject.SetActive(false);
        }

        for (int i=0; i<length; i++)
        {
            unitImage[i].sprite = NumberSp[num[i]-1];
            unitImage[i].gameObject.SetActive(true);
        }
        TurnNumber = length;
    }

    public void InitPlayerUI()
    {
        TurnNumber = 0;
        ProfileName.gameObject.SetActive(true);
        for (int i = 0; i < unitImage.Length; i++)
        {
            unitImage[i].gameObject.SetActive(false);
        }

        dAnimator.enabled = false;
    }

    public void ShowEmodi(int eid)
    {
        AudioController.SharedInstance().PlayMatchSound();
        EmodiImage.gameObject.SetActive(true);
        if(eid < EmodiTextures.Length)
        {
            EmodiImage.GetComponent<Image>().sprite = EmodiTextures[eid];
            EmodiImage.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Transform tEmodi = EmodiManager.Instance.GetEmodiObj(eid);
            EmodiImage.transform.GetChild(0).gameObject.SetActive(true);
            EmodiImage.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = tEmodi.GetChild(0).GetComponent<Text>().text;
        }
        StartCoroutine(UnShowEmodi(4.0f));
    }

    IEnumerator UnShowEmodi(float dt)
    {
        yield return new WaitForSeconds(dt);
        EmodiImage.gameObject.SetActive(false);
    }
   
    public void Roll()
    {
        if (bRolling)
            return;

        dAnimator.enabled = true;
        bRolling = true;
        int number = MyRandomInt(6)+1;
        debugRollCount++;
#if UNITY_EDITOR
        // In the editor only, every third of the first twenty rolls is a six.
        if (debugRollCount % 3 == 0 && debugRollCount < 20)
        {
            number = 6;
        }
#endif
        dAnimator.Play(0);
        StartCoroutine(ShowActiveNumber(0.5f, number));
    }

    IEnumerator ShowActiveNumber(float dt, int num)
    {
        yield return new WaitForSeconds(dt);

        dButton.GetComponent<Image>().sprite = NumberSp[num-1];
        unitImage[TurnNumber].sprite = NumberSp[num-1];
        unitImage[TurnNumber].gameObject.SetActive(true);

        ProfileName.gameObject.SetActive(false);
        TurnNumber++;

        if (TurnNumber >= 3)
        {
            TurnNumber = 0;
        }
        bRolling = false;
        dAnimator.enabled = false;

        GameManager.Instance.FinishedRollDice(num);
    }
    
    int MyRandomInt(int max)
    {        
        byte[] buffer = System.Guid.NewGuid().ToByteArray();
        int iSeed = Mathf.Abs(System.BitConverter.ToInt32(buffer, 0));
        return iSeed % max;
    }
    /// <summary>
    /// Transform the photo with the given sprite
    /// </summary>
    /// <param name="sp">Sprite of the photo</param>
    public void SetPhoto(Sprite sp = null) {
        if (sp != null) GetComponent<Image>().sprite = sp;
    }
}
