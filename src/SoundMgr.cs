using UnityEngine;

/// <summary>
/// Plays the background music (0 menu, 1 game) and the effects by index. Menu toggles this object
/// for sound on/off, so nothing plays while it is inactive.
/// </summary>
public class SoundMgr : MonoBehaviour
{
    public static SoundMgr inst;

    public AudioSource bgmSource;
    public AudioSource effectSource;
    public AudioClip[] bgmClips;
    public AudioClip[] effectClips;

    void Awake()
    {
        inst = this;
    }

    public void PlayerBGM(int index, bool loop)
    {//배경음 재생
        bgmSource.clip = bgmClips[index];
        bgmSource.loop = loop;
        bgmSource.Play();
    }

    public void ShotSound(int index)
    {//효과음 재생
        effectSource.PlayOneShot(effectClips[index]);
    }
}
