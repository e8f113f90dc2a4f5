/*
 * Settings panel for sound and vibration. On enable, a status of 1 shows each Deactive object.
 * Each button swaps which of the pair is visible and writes 0 or 1 back to DataManager.
 * My_Vibration gives a short vibration without checking the setting.
 */
using UnityEngine;

public class settings : MonoBehaviour
{

    public GameObject soundActive;
    public GameObject soundDeactive;

	public GameObject vibrationActive;
	public GameObject vibrationDeactive;

    void OnEnable()
    {
        checkSound();
    }

    /// <summary>
    /// Only status 1 is handled. When the status is 0, both objects stay in their current state.
    /// </summary>
    void checkSound()
    {
        if (DataManager.instance.getSoundStatus == 1)
        {
            soundDeactive.SetActive(true);
            soundActive.SetActive(false) ;
        }

        if (DataManager.instance.getVibrationStatus == 1)
        {
            vibrationDeactive.SetActive(true);
            vibrationActive.SetActive(false);
        }
        
        
    }

	public void VibrationActivePressed()
	{
		vibrationDeactive.SetActive(false);
		vibrationActive.SetActive(true);
		// Pressing Active stores 0 and Deactive stores 1, matching the object that checkSound
		// shows for each value.
		DataManager.instance.getVibrationStatus = 0;
	}

	public void VibrationDeactivePressed()
	{
		vibrationDeactive.SetActive(true);
		vibrationActive.SetActive(false);
		DataManager.instance.getVibrationStatus = 1;

    }

    public void SoundActivePressed()
    {
        soundDeactive.SetActive(false);
        soundActive.SetActive(true);
        DataManager.instance.getSoundStatus = 0;
    }
    public void SoundDeactivePressed()
    {
        soundDeactive.SetActive(true);
        soundActive.SetActive(false);
        DataManager.instance.getSoundStatus = 1; 
    }
}
/// <summary>
/// Static helper that calls Vibration.Vibrate with 7, whatever the vibration status.
/// </summary>
public static class My_Vibration
{
	public static void VibrateIt()
	{
		Vibration.Vibrate(7);    
	}

}
