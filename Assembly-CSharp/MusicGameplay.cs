/*
 * Plays music clips loaded from Resources one after another, starting the next one whenever the
 * AudioSource goes idle, and keeps itself alive across scene loads.
 */
using UnityEngine;

public class MusicGameplay : MonoBehaviour
{
    private AudioClip[] m_musicClips;
    private AudioSource m_audioSource;
    private int[] m_musicOrder;
    private int m_currentSongIndex;

    void Start()
    {
        m_audioSource = NXHelpers.GetComp<AudioSource>(gameObject);
        m_musicClips = Resources.LoadAll<AudioClip>("sound/music");
        if (m_musicClips.Length > 0)
        {
            // The order array starts as 0..n-1 (three clips give {0,1,2}) and is then passed to
            // NXHelpers.MixArray.
            m_musicOrder = new int[m_musicClips.Length];
            for (int i=0; i < m_musicClips.Length; i++)
            {
                m_musicOrder[i] = i;
            }
            NXHelpers.MixArray(m_musicOrder);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!m_audioSource.isPlaying && (m_musicClips.Length > 0))
        {
            m_audioSource.clip = m_musicClips[m_musicOrder[m_currentSongIndex++]];
            m_audioSource.Play();

            // After the last entry the index wraps to 0, so playback cycles through the same order
            // again.
            if (m_currentSongIndex >= m_musicOrder.Length)
            {
                m_currentSongIndex = 0;
            }
        }
    }
}
