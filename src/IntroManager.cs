/*
 * Fades the lobby music up from startVolumeBgm toward stopVolumeBgm and plays a launch sound after
 * launchSoundWaitTime. When GotoScene1 is called, it loads scene1 after waitSec.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {

    public string scene1;

    public GameObject colliderObject;
    public float startVolumeBgm = 0f;
	public float waitSec = 0.5f;
	public float stopVolumeBgm = 0.4f;
	public float launchSoundWaitTime = 1.0f;
	
	void Start()
	{
		SoundManager.instanceSoundManager.ambientMusic.volume = startVolumeBgm;
		PlayIntroMusic();
		Invoke("LaunchSound",launchSoundWaitTime);
	}
	
	void Update()
	{
		if(startVolumeBgm < stopVolumeBgm)
		{
			// Raises the volume by 0.13 per second, so going from 0 to 0.4 takes about 3.1
			// seconds. The last frame can overshoot slightly, and the public field itself holds
			// the running volume.
			startVolumeBgm += Time.deltaTime * 0.13f;
		}
		SoundManager.instanceSoundManager.ambientMusic.volume = startVolumeBgm;
	}
	
	void PlayIntroMusic()
	{
		SoundManager.instanceSoundManager.SendMessage("PlayLobbyAmbientMusic");
	}
	
	public void StartToTouchSound()
	{
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene","mapToLobby");
	}
	
	void LaunchSound()
	{
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","meteor");
	}
	
    public void GotoScene1()
    {
        // Invoke counts scaled time, so without restoring the scale to 1 a paused game would never
        // reach GoScene1.
        Time.timeScale = 1;
		if(colliderObject != null) colliderObject.SetActive(true);
        Invoke("GoScene1", waitSec);
    }

    void GoScene1()
    {
        Application.LoadLevel(scene1);
    }
}
