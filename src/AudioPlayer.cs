/*
 * Plays one sound through the AudioManager singleton and keeps the returned id in _id, where -1
 * means no sound is held. Play registers OnFinished, which unregisters and clears the id, and Stop
 * ends the sound at once or fades it.
 */
using UnityEngine;

/// <summary>
/// The audio player
/// </summary>
public class AudioPlayer
    : MonoBehaviour
{
    public AudioResource audioResource;
    public ESoundCategory audioType;

    private int _id = -1;

    public void Play(bool a_forceRestart = false)
    {
        if (a_forceRestart)
            Stop();

        // Play does nothing while an id is held unless a restart is forced.
        if (_id != -1)
            return;

        _id = AudioManager.Instance.Play(audioResource, audioType);

        // A -1 id means the manager could not play the sound.
        if (_id == -1)
        {
            Debug.LogError($"Cannot play sound : {audioResource}");
            return;
        }

        AudioManager.Instance.Register(_id, OnFinished);
    }

    /// <summary>
    /// The on finished
    /// </summary>
    private void OnFinished()
    {
        AudioManager.Instance.Unregister(_id);
        _id = -1;
    }

    /// <summary>
    /// The stop
    /// </summary>
    /// <param name="a_isFade">The is fade</param>
    /// <param name="a_fadeDuration">The fade duration</param>
    public void Stop(bool a_isFade = false, float a_fadeDuration = 1.0f)
    {
        if (_id == -1)
            return;

        // A fade returns before clearing _id.
        if (a_isFade)
        {
            AudioManager.Instance.FadeStop(_id, a_fadeDuration);
            return;
        }

        AudioManager.Instance.Stop(_id);
        _id = -1;
    }
}
