using UnityEngine;

/// <summary>
/// The music: an AudioSource on the same object that plays from Start.
/// </summary>
public class MainAudio : Singleton<MainAudio>
{
	private AudioSource _music;

	private AudioSource Music
	{
		get
		{
			if (!_music)
				_music = GetComponent<AudioSource> () ?? gameObject.AddComponent<AudioSource> ();
			return _music;
		}
	}

	void Start ()
	{
		Music.Play ();
	}

	/// <summary>
	/// 1 is on, 0 off.
	/// </summary>
	public void Volume (int volume)
	{
		Music.volume = volume;
	}

	public void Stop ()
	{
		Music.Stop ();
	}
}
