/*
 * Plays one-shot and looping background sounds from the Sounds resource folder, each on its own
 * AudioSource added to this object. One-shot sources are removed once they stop. Init must be
 * called to set Instance, and Player.main.SoundOpen equal to 1 silences all calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;
	private AudioSource BG;
	private AudioSource needToDestroy;
	private List<AudioSource> audioSources=new List<AudioSource>();

    public void Init()
    {
        Instance = this;
    }

    public void PlaySound(string s, float _pitch = 1)
    {
		if (Player.main.SoundOpen == 1) {
			return;
		}
		// A new AudioSource per call lets sounds overlap; the callback only runs when the clip
		// loads.
		ResourceManager.LoadRes (ResourceDefine.Sounds + s, (args) => {
			
			AudioClip audio= args[0] as AudioClip;

			AudioSource source= gameObject.AddComponent<AudioSource>();
			audioSources.Add(source);
			source.clip=audio;
			source.volume=0.5f;
			source.pitch=_pitch;
			source.Play();
		});
    }
    public void PlaySoundBG(string s, float _pitch = 0)
    {
		if (Player.main.SoundOpen == 1) {
			return;
		}
		// Destroys the previous background source before loading the new one, so only one loops at
		// a time.
		if (BG != null) {
			StopBG ();
		}
		ResourceManager.LoadRes (ResourceDefine.Sounds + s, (args) => {
			AudioClip audio= args[0] as AudioClip;

			BG= gameObject.AddComponent<AudioSource>();
			BG.loop=true;
			BG.clip=audio;
			BG.pitch=_pitch;
			BG.Play();
		});
    }

	public void SetBGPitch(float _pitch = 0)
	{
		if (Player.main.SoundOpen == 1) {
			return;
		}
		if (BG == null) {
			return;
		}

		BG.pitch = _pitch;
	}

    public void StopBG()
    {
		Destroy (BG);
    }

	void Update()
	{
		// Iterates backward so that removing finished sources does not skip entries.
		for (int i = audioSources.Count - 1; i >= 0; i--) {
			needToDestroy = audioSources [i];
			if (!needToDestroy.isPlaying) {
				audioSources.Remove (needToDestroy);
				Destroy (needToDestroy);
			}
		}
	}
}
