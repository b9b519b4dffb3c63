/*
 * Shows and flips one of four GameInfo settings, chosen by buttonType. Update sets the Image
 * sprite from that flag every frame, so the button follows changes made anywhere. A click flips
 * the flag: sound and music go through GameInfo's toggle methods, while notification and vibration
 * are inverted directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonCS : MonoBehaviour {

	public enum ButtonType
    {
        Sound,
        Music,
        Notification,
        Vibration
    }

    private Image thisImage = null;
    public Sprite TextureOn;
    public Sprite TextureOff;
    public ButtonType buttonType;
	// Use this for initialization
	void Start () {
		// Update reads thisImage from its first frame, so an Image component must be on the same
		// GameObject.
		thisImage = this.GetComponent<Image>();

    }
	
	// Update is called once per frame
	void Update () {
        // Each branch shows TextureOn when its flag is true and TextureOff otherwise.
        if (buttonType == ButtonType.Sound)
        {
            if (GameInfo.SoundOn == true)
                thisImage.sprite = TextureOn;
            else
                thisImage.sprite = TextureOff;
        }

        if (buttonType == ButtonType.Music)
        {
            if (GameInfo.MusicOn == true)
                thisImage.sprite = TextureOn;
            else
                thisImage.sprite = TextureOff;
        }

        if (buttonType == ButtonType.Notification)
        {
            if (GameInfo.NotificationOn == true)
                thisImage.sprite = TextureOn;
            else
                thisImage.sprite = TextureOff;
        }

        if (buttonType == ButtonType.Vibration)
        {
            if (GameInfo.VibrationOn == true)
                thisImage.sprite = TextureOn;
            else
                thisImage.sprite = TextureOff;
        }
    }

	public void OnClickThisButton()
    {
        // Only the branch that matches buttonType runs, so one click changes one setting.
        AudioController.SharedInstance().PlayCheckboxSound();
        if(buttonType == ButtonType.Vibration)
        {
            GameInfo.VibrationOn = !GameInfo.VibrationOn;
        }

        if (buttonType == ButtonType.Music)
        {
            GameInfo.ToggleMusic();
        }

        if (buttonType == ButtonType.Sound)
        {
            GameInfo.ToggleSound();
        }

        if (buttonType == ButtonType.Notification)
        {
            GameInfo.NotificationOn = !GameInfo.NotificationOn;
        }
    }
	
}
