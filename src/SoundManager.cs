using UnityEngine;
using PlayerData = DataController.PlayerData;

/// <summary>
/// Plays the game's sounds while sounds are on, and its music while music is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	public AudioClip soundClick;
	public AudioClip soundPopup;
	public AudioClip soundCoins;
	public AudioClip soundSwoosh;

	[SerializeField]
	private AudioSource soundSource;
	[SerializeField]
	private AudioSource musicSource;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		if (PlayerData.IsMusic())
		{
			PlayMusic();
		}
	}

	public void PlaySound(AudioClip clip)
	{
		if (PlayerData.IsSounds())
		{
			soundSource.PlayOneShot(clip);
		}
	}

	public void PlayMusic()
	{
		musicSource.loop = true;
		musicSource.Play();
	}

	public void StopMusic()
	{
		musicSource.Stop();
	}
}
