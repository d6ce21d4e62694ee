/*
 * Drives the settings popup: toggles for sound, music, bloom and vibration, a language picker and
 * store links. Each toggle writes a 0 or 1 flag into ProjectData, and CheckOption then shows or
 * hides the matching on-button and saves all four flags to PlayerPrefs. Picking a language stores
 * its name and index in ProjectData and its name in PlayerPrefs, moves the highlight, closes the
 * popup and reloads the 2_Lobby scene 0.3 s later.
 */
using UnityEngine;
using System.Collections.Generic;
public class SetupOptions : MonoBehaviour
{

    public GameObject popupSetup;
    public GameObject buttonSoundOn;
    public GameObject buttonMusicOn;
    public GameObject buttonBloomOn;
    public GameObject buttonViblationOn;

	public GameObject languageSelection;
	
	/// <summary>
	/// CheckLanguage reads indexes up to 12, so the inspector array needs at least 13 entries.
	/// </summary>
	public Transform[] languageButton = new Transform[8];

    /// <summary>
    /// Links opened as given by GotoMarket, GotoReview and GotoSocial.
    /// </summary>
    public string addressMarket = string.Empty;
	public string addressReview = string.Empty;
	public string addressSocial = string.Empty;
	public string addressIosMarket = string.Empty;
	public string addressIosReview = string.Empty;
	
	private static Dictionary<string, int> languageCode;
	
	/// <summary>
	/// Brings buttons and the language highlight in line with ProjectData when the popup loads;
	/// CheckOption also writes the flags to PlayerPrefs.
	/// </summary>
	void Start()
	{	
		CheckOption();
		CheckLanguage();
	}
	
	/// <summary>
	/// Moves the marker onto the button for the stored language name; button indexes match
	/// systemLanguageNo from the SetLanguage methods, and any unrecognised name falls back to
	/// button 0.
	/// </summary>
	void CheckLanguage()
	{
		switch(ProjectData.optionLanguage)
		{
		  case "English":
			languageSelection.transform.localPosition = languageButton[0].localPosition;
			break;
		  case "Korean":
			languageSelection.transform.localPosition = languageButton[1].localPosition;
			break;
		  case "ChineseSimplified":
			languageSelection.transform.localPosition = languageButton[2].localPosition;
			break;
		  case "ChineseTraditional":
			languageSelection.transform.localPosition = languageButton[3].localPosition;
			break;
		  case "Japanese":
			languageSelection.transform.localPosition = languageButton[4].localPosition;
			break;
		  case "Spanish":
			languageSelection.transform.localPosition = languageButton[5].localPosition;
			break;
		  case "Russian":
			languageSelection.transform.localPosition = languageButton[6].localPosition;
			break;
		  case "Portuguese":
			languageSelection.transform.localPosition = languageButton[7].localPosition;
			break;
		  case "Turkish":
			languageSelection.transform.localPosition = languageButton[8].localPosition;
			break;
		  case "Thai":
			languageSelection.transform.localPosition = languageButton[9].localPosition;
			break;
		  case "Vietnamese":
			languageSelection.transform.localPosition = languageButton[10].localPosition;
			break;
		  case "German":
			languageSelection.transform.localPosition = languageButton[11].localPosition;
			break;
		  case "French":
			languageSelection.transform.localPosition = languageButton[12].localPosition;
			break;
          default:
			languageSelection.transform.localPosition = languageButton[0].localPosition;
			break;
		}
	}
	
	/// <summary>
	/// Saves the name under systemLanguage, plays the click, moves the marker and plays the popup's
	/// closing tween; the 0.3 s delay lets the tween run before the scene is replaced.
	/// </summary>
	void RefleshScene()
	{
		PlayerPrefs.SetString("systemLanguage", ProjectData.optionLanguage );
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");			
		CheckLanguage();
		popupSetup.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		Invoke("ReloadScene", 0.3f);
	}
	
	void ReloadScene()
	{		
		Application.LoadLevel("2_Lobby");
    }

    /// <summary>
    /// Each SetLanguage method pairs a name CheckLanguage recognises with its button index, then
    /// refreshes through RefleshScene.
    /// </summary>
    public void SetLanguageEnglish()
    {
        ProjectData.optionLanguage = "English";
        ProjectData.systemLanguageNo = 0;
        RefleshScene();
    }

    public void SetLanguageKorean()
    {
        ProjectData.optionLanguage = "Korean";
        ProjectData.systemLanguageNo = 1;
        RefleshScene();
    }

    public void SetLanguageChineseSimplified()
    {
        ProjectData.optionLanguage = "ChineseSimplified";
        ProjectData.systemLanguageNo = 2;
        RefleshScene();
    }

    public void SetLanguageChineseTraditional()
    {
        ProjectData.optionLanguage = "ChineseTraditional";
        ProjectData.systemLanguageNo = 3;
        RefleshScene();
    }

    public void SetLanguageJapanese()
    {
        ProjectData.optionLanguage = "Japanese";
        ProjectData.systemLanguageNo = 4;
        RefleshScene();
    }

    public void SetLanguageSpanish()
    {
        ProjectData.optionLanguage = "Spanish";
        ProjectData.systemLanguageNo = 5;
        RefleshScene();
    }

    public void SetLanguageRussian()
    {
        ProjectData.optionLanguage = "Russian";
        ProjectData.systemLanguageNo = 6;
        RefleshScene();
    }

    public void SetLanguagePortuguese()
    {
        ProjectData.optionLanguage = "Portuguese";
        ProjectData.systemLanguageNo = 7;
        RefleshScene();
    }

    public void SetLanguageTurkish()
    {
        ProjectData.optionLanguage = "Turkish";
        ProjectData.systemLanguageNo = 8;
        RefleshScene();
    }

    public void SetLanguageThai()
    {
        ProjectData.optionLanguage = "Thai";
        ProjectData.systemLanguageNo = 9;
        RefleshScene();
    }

    public void SetLanguageVietnamese()
    {
        ProjectData.optionLanguage = "Vietnamese";
        ProjectData.systemLanguageNo = 10;
        RefleshScene();
    }

    public void SetLanguageGerman()
    {
        ProjectData.optionLanguage = "German";
        ProjectData.systemLanguageNo = 11;
        RefleshScene();
    }

    public void SetLanguageFrench()
    {
        ProjectData.optionLanguage = "French";
        ProjectData.systemLanguageNo = 12;
        RefleshScene();
    }

	/// <summary>
	/// Flag 0 shows the on-button and 1 hides it, so with sound off the player sees the button that
	/// turns it on. All four flags are then saved, whichever one changed.
	/// </summary>
	void CheckOption()
	{
		if(ProjectData.optionSound == 0)
		{
			buttonSoundOn.SetActive(true);
		}
		else
		{
			buttonSoundOn.SetActive(false);
		}
		if(ProjectData.optionAmbientMusic == 0)
		{
			buttonMusicOn.SetActive(true);
		}
		else
		{
			buttonMusicOn.SetActive(false);
		}
		if(ProjectData.optionBloomLight == 0)
		{
			buttonBloomOn.SetActive(true);
		}
		else
		{
			buttonBloomOn.SetActive(false);
		}
		if(ProjectData.optionVibration == 0)
		{
			buttonViblationOn.SetActive(true);
		}
		else
		{
			buttonViblationOn.SetActive(false);
		}
		PlayerPrefs.SetInt("optionSound", ProjectData.optionSound);
		PlayerPrefs.SetInt("optionAmbientMusic", ProjectData.optionAmbientMusic);
		PlayerPrefs.SetInt("optionBloomLight", ProjectData.optionBloomLight);
		PlayerPrefs.SetInt("optionVibration", ProjectData.optionVibration);
	}
	
	/// <summary>
	/// Sends the new flag to the sound manager before the click sound, then updates buttons.
	/// </summary>
	public void SoundOff()
	{
		ProjectData.optionSound = 0;
		SoundManager.instanceSoundManager.SendMessage("SoundPlayOptionCheck", ProjectData.optionSound);
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	
	public void SoundOn()
	{
		ProjectData.optionSound = 1;
		SoundManager.instanceSoundManager.SendMessage("SoundPlayOptionCheck", ProjectData.optionSound);
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	/// <summary>
	/// The flag and buttons are updated before the lobby clip is assigned and playback requested,
	/// so the flag is already stored when PlayAmbientMusic arrives.
	/// </summary>
	public void MusicOff()
	{
		ProjectData.optionAmbientMusic = 0;
		CheckOption ();
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.lobbyAmbientMusicClip;
		SoundManager.instanceSoundManager.SendMessage ("UiSoundButton", "normal");
		SoundManager.instanceSoundManager.SendMessage ("PlayAmbientMusic");
	}
	
	public void MusicOn()
	{
		ProjectData.optionAmbientMusic = 1;
		CheckOption ();
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.lobbyAmbientMusicClip;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		SoundManager.instanceSoundManager.SendMessage("PlayAmbientMusic");
	}
	/// <summary>
	/// Bloom only stores the flag and button state here; no other object is told.
	/// </summary>
	public void BloomOff()
	{
		ProjectData.optionBloomLight = 0;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	
	public void BloomOn()
	{
		ProjectData.optionBloomLight = 1;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	
	/// <summary>
	/// Vibration, like bloom, only stores the flag, plays the click and updates buttons.
	/// </summary>
	public void ViblationOff()
	{
		ProjectData.optionVibration = 0;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	public void ViblationOn()
	{
		ProjectData.optionVibration = 1;	
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		CheckOption();
	}
	
	
	/// <summary>
	/// Opens the link with the platform's default handler.
	/// </summary>
	public void GotoMarket()
	{
		Application.OpenURL(addressMarket);  // Market URL  
	}
	public void GotoReview()
	{
		Application.OpenURL(addressReview);
	}
	public void GotoSocial()
	{
		Application.OpenURL(addressSocial);
	}
}
