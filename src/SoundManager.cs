/*
 * Plays the music and named effects and keeps a global mute setting. Start loads the "sound"
 * preference, where 1 means sound on, sets muted to the opposite, then calls ToggleMute, which
 * flips it back, applies it and saves it again; for example, the default 1 gives muted false and
 * full volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource sourceMusic;
    public AudioSource sourceFx;

    public AudioClip deathClip;
    public AudioClip bombClip;
    public AudioClip collectClip;
    public AudioClip powerupClip;
    public AudioClip collectPowerupClip;

    public Image soundImage;
    public Image soundImageInGame;
    public Sprite mutedSprite;
    public Sprite unmutedSprite;
    private bool muted;

    private void Start()
    {
        // Keeps the first instance, which GameManager reaches through instance.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        int soundValue = PlayerPrefs.GetInt("sound", 1);

        if (soundValue == 1)
        {
            muted = true;
        }
        else
        {
            muted = false;
        }

        ToggleMute();
    }

    public void PlayMusic()
    {
        sourceMusic.Play();
    }

    /// <summary>
    /// Volume and pitch are reset on every call because "Collect" raises the pitch to a random
    /// value from 1 to 1.1; unknown names play nothing.
    /// </summary>
    public void PlaySound(string clipName, float volume = 1f)
    {
        sourceFx.volume = volume;
        sourceFx.pitch = 1f;

        switch (clipName)
        {
            case "Death":
                sourceFx.PlayOneShot(deathClip);
                break;
            case "Bomb":
                sourceFx.PlayOneShot(bombClip);
                break;
            case "Collect":
                sourceFx.pitch = Random.Range(1f, 1.1f);
                sourceFx.PlayOneShot(collectClip);
                break;
            case "Powerup":
                sourceFx.PlayOneShot(powerupClip);
                break;
            case "CollectPowerup":
                sourceFx.PlayOneShot(collectPowerupClip);
                break;
        }
    }

    /// <summary>
    /// Mutes through AudioListener.volume, so music and effects go silent together, and updates
    /// both the menu icon and the in-game icon.
    /// </summary>
    public void ToggleMute()
    {
        muted = !muted;

        if (muted)
        {
            AudioListener.volume = 0;
            soundImageInGame.sprite = mutedSprite;
            soundImage.sprite = mutedSprite;
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            AudioListener.volume = 1;
            soundImageInGame.sprite = unmutedSprite;
            soundImage.sprite = unmutedSprite;
            PlayerPrefs.SetInt("sound", 1);
        }

        PlayerPrefs.Save();
    }
}
