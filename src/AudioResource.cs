/*
 * Asset that hands out one clip per GetClip call from its clip list. Random mode walks a shuffled
 * private copy and reshuffles each time the walk wraps to the start, List mode walks the copy in
 * order, and Specific mode returns the clip at startIndex. Init re-syncs the private copy with
 * clips on every call, so edits to the list are picked up without restarting the walk.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class AudioResource : ScriptableObject
{
    public enum EAudioType
    {
        Random,
        Specific,
        List
    }

    public EAudioType type;
    public List<AudioClip> clips = new List<AudioClip>();
    public int startIndex;
    /// <summary>
    /// Starts far past any usual list size, so the first Random or List call wraps to index 0; in
    /// Random mode that also triggers the first shuffle.
    /// </summary>
    private int _currentIndex = 99999;
    private List<AudioClip> _clipsLocal = new List<AudioClip>();
    
    /// <summary>
    /// Fisher-Yates shuffle: each position swaps with a random index at or after itself, so every
    /// order can come out.
    /// </summary>
    private void Shuffle<T>(List<T> a_array)
    {
        for (int i = 0; i < a_array.Count; ++i) {
            T temp = a_array[i];
            int randomIndex = Random.Range(i, a_array.Count);
            a_array[i] = a_array[randomIndex];
            a_array[randomIndex] = temp;
        }
    }

    /// <summary>
    /// Adds new clips and drops removed ones while keeping the copy's current order, and adds a
    /// clip only once even if clips lists it twice.
    /// </summary>
    void Init()
    {
        foreach (var v in clips)
        {
            if (!_clipsLocal.Contains(v))
            {
                _clipsLocal.Add(v);
            }
        }

        foreach (var v in new List<AudioClip>(_clipsLocal))
        {
            if (!clips.Contains(v))
            {
                _clipsLocal.Remove(v);
            }
        }
    }
    
    public AudioClip GetClip()
    {
        if (clips == null || clips.Count == 0)
        {
            Debug.LogError("You can't ask for an AudioClip in an empty database");
            return null;
        }
        
        Init();
        
        switch (type)
        {
            case EAudioType.Random:
                _currentIndex++;
                if (_currentIndex >= _clipsLocal.Count)
                {
                    _currentIndex = 0;
                }

                if (_currentIndex == 0)
                {
                    Shuffle(_clipsLocal);
                }

                return _clipsLocal[_currentIndex];
            case EAudioType.List:
                _currentIndex++;
                if (_currentIndex >= _clipsLocal.Count)
                {
                    _currentIndex = 0;
                }
                return _clipsLocal[_currentIndex];

            case EAudioType.Specific:
                // An out-of-range startIndex is replaced by a random valid index and kept, so
                // later calls return that same clip.
                if (startIndex >= clips.Count)
                {
                    startIndex = Random.Range(0, clips.Count);
                }

                return clips[startIndex];
        }

        return null;
    }
}
