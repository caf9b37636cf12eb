/*
 * Plays interface sounds only while sound is on. The on/off choice is kept through PlayerPrefsX
 * under the Sound key, and the toggle button shows an off sprite while muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class MySound : MonoBehaviour {

	public AudioSource myAudioButton;
	public AudioSource myAudioGlitch;
	public AudioSource myAudioTimeBonus;
	public AudioSource myAudioSpinnerStart;
	public AudioSource myAudioSpinnerGoing;

	public GameObject mySoundStair1;

	public bool mySongIsPlaying;
	public float mySongTime;

	public Button myButtonSoundOnOff;
	public Sprite mySpriteOff;

	bool mySoundIsOn;

	public MySound() {}

	public void Start() {

		// Defaults to on when no choice has been stored.
		mySoundIsOn = true;

		if (PlayerPrefs.HasKey("Sound")) {
			mySoundIsOn = PlayerPrefsX.GetBool("Sound");
		}
		if (!mySoundIsOn) {
			myButtonSoundOnOff.GetComponent<Image>().overrideSprite = mySpriteOff;
		}
	}

	public void MyButtonAction_Sound() {
		mySoundIsOn = !mySoundIsOn;
		PlayerPrefsX.SetBool("Sound", mySoundIsOn);
		if (mySoundIsOn) {
			// The click plays only when switching on, because MyPlaySound checks the new state.
			// Clearing overrideSprite restores the button's normal image.
			MyPlaySound(myAudioButton);
			myButtonSoundOnOff.GetComponent<Image>().overrideSprite = null;
		} else {
			myButtonSoundOnOff.GetComponent<Image>().overrideSprite = mySpriteOff;
		}
	}

	public void MyPlaySound(AudioSource source) {
		if (mySoundIsOn) {
			source.Play();
		}
	}

}
