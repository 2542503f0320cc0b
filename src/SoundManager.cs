/*
 * Plays effect clips from the sounds bundle through an AudioSource added to the GameManager
 * object, which Instance creates on first use; Init must run before the first effect, because the
 * sources exist only after it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region 属性

    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    #endregion

    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    public void Init()
    {
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Silent while the sound is off.
    /// </summary>
    public void PlayEffect(SoundName Name)
    {
        if (!GameDataManager.IsOpenSound)
        {
            return;
        }
        // Loads the clip by the enum's name on each play, e.g. success, and replaces any effect
        // still sounding on the source.
        m_ASEffect.clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, Name.ToString());
        m_ASEffect.Play();
    }

    public void PlaySuccess()
    {
        PlayEffect(SoundName.success);
    }

    public void PlayFailed()
    {
        PlayEffect(SoundName.failed);
    }
}
