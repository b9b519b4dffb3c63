/*
 * Lets the player roll a die at most once per calendar day through OnClickDiceRoll, saving each
 * face into a row of slots kept in PlayerPrefs. Start restores the next-slot index and any saved
 * faces, then turns off the button's animator. Roll enables the animator, picks a face and starts
 * a coroutine that, half a second later, shows the face, saves it to the current slot and advances
 * the shared static slot index, which is capped at 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DiceStoreManager : MonoBehaviour
{
    /// <summary>
    /// The slot the next roll fills; Start restores every slot whose face is stored.
    /// </summary>
    public static int DiceStoreStep = 0;
    public Image[] DiceImages;
    /// <summary>
    /// Faces are indexed directly by the rolled number 1 to 6, so rolls need at least seven
    /// entries.
    /// </summary>
    public Sprite[] DiceSprites;
    public GameObject DiceRollButton;
    Animator animDiceRoller;
    bool bRolling;

    // Use this for initialization
    void Start()
    {
        DiceStoreStep = PlayerPrefs.GetInt("DiceStoreStep", 0);

        for (int i = 0; i < DiceImages.Length; i++)
        {
            // Slots with no saved face keep the sprite they were given in the scene.
            if (PlayerPrefs.HasKey("DiceStoreStep" + i))
            {
                int num = PlayerPrefs.GetInt("DiceStoreStep" + i, 0);
                DiceImages[i].sprite = DiceSprites[num];
            }
        }

        animDiceRoller = DiceRollButton.GetComponent<Animator>();
        // Stays off between rolls and is switched on only while a roll plays.
        animDiceRoller.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickDiceRoll()
    {
        // The check also records today as used, so the day's roll is spent before Roll runs.
        if (!CanClickDiceRoll())
            return;

        AudioController.SharedInstance().PlayButtonSound();
        Roll();
    }

    public void Roll()
    {
        // Cleared by ShowActiveNumber, so a second roll cannot start until the first has saved its
        // face.
        if (bRolling)
            return;

        animDiceRoller.enabled = true;
        bRolling = true;
        // MyRandomInt(6) gives 0 to 5, so the face is 1 to 6.
        int myRandNum = MyRandomInt(6) + 1;


        animDiceRoller.Play(0);
        StartCoroutine(ShowActiveNumber(0.5f, myRandNum));
    }

    IEnumerator ShowActiveNumber(float dt, int num)
    {
        yield return new WaitForSeconds(dt);

        DiceRollButton.GetComponent<Image>().sprite = DiceSprites[num];   
        bRolling = false;
        animDiceRoller.enabled = false;

        // Saved under the key that Start reads back, for example "DiceStoreStep1" for slot 1.
        PlayerPrefs.SetInt("DiceStoreStep" + DiceStoreStep, num);
        DiceImages[DiceStoreStep].sprite = DiceSprites[num];

        // After the third roll the index stays at 2, so any later roll overwrites the last slot.
        DiceStoreStep = Mathf.Clamp(DiceStoreStep + 1, 0, 2);
        PlayerPrefs.SetInt("DiceStoreStep", DiceStoreStep);
        AudioController.SharedInstance().PlayMatchSound();
    }

    bool CanClickDiceRoll()
    {
        int lastDay = PlayerPrefs.GetInt("LastDay", 0);

        System.DateTime now = System.DateTime.Now;
        // Packs the date as year, month and day digits, so month 3 day 15 adds 315; later days
        // always give larger numbers.
        int today = now.Year * 10000 + now.Month * 100 + now.Day;

        if (today > lastDay)
        {
            PlayerPrefs.SetInt("LastDay", today);
            return true;
        }
        Debug.Log(now);
        return false;
    }


    int MyRandomInt(int max)
    {
        // get four random bytes from generator
        byte[] bytes = System.Guid.NewGuid().ToByteArray();
        // convert four bytes to an integer
        return System.Math.Abs(System.BitConverter.ToInt32(bytes, 0)) % max;
    }

    public void OnClickPrize()
    {
        AudioController.SharedInstance().PlayButtonSound();

        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("Prize", LoadSceneMode.Additive), "Prize"));
    }
}
