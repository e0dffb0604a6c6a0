/*
 * Plays audio clips through a pool of AudioSource components on the singleton's own GameObject and
 * scales their volume per sound category. Play picks an idle pooled source, adding a new one when
 * all are busy, sets its volume from GetVolume and returns the source's id. That id is the handle
 * later passed to Register, Unregister, FadeStop and Stop. Category volumes live in a list whose
 * entries are created the first time a category is looked up, and a category's effective volume is
 * its own value multiplied by the All value. Init has to run before any Play, and Awake runs it
 * for the first instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private List<Volume> volumes = new List<Volume>();
    private List<Source> sources = new List<Source>();

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its GameObject in Awake, so
    /// Instance keeps pointing at the first one.
    /// </summary>
    public static AudioManager Instance = null;

    /// <summary>
    /// Callback type run by Source.WaitFinished once the watched source has stopped playing.
    /// </summary>
    public delegate void OnFinished();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Init();
        }
        else
        {
            // Destroys the whole GameObject, not just this component, so every other component on
            // the duplicate goes with it.
            DestroyImmediate(this.gameObject);
        }
    }

    protected void Init()
    {
        // Pre-allocates ten sources; each id is the list count at creation, so ids run 0 to 9 and
        // each id equals the source's index in the list.
        for (int i = 0; i < 10; ++i)
        {
            Source source = new Source(this.sources.Count);
            source.source = Instance.gameObject.AddComponent<AudioSource>();
            this.sources.Add(source);
        }
    }

    /// <summary>
    /// One volume multiplier per category; equality and hash go by category only, so two Volume
    /// objects for the same category compare equal.
    /// </summary>
    private class Volume
    {
        private ESoundCategory _type = ESoundCategory.Sound;

        /// <summary>
        /// Defaults to full volume, so a category that was never set plays at 1.0 times the All
        /// value.
        /// </summary>
        public float value = 1.0f;

        public Volume(ESoundCategory a_type)
        {
            this._type = a_type;
        }

        public ESoundCategory type
        {
            get { return this._type; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Volume v = obj as Volume;
            if (v == null)
            {
                return false;
            }
            return (this.type == v.type);
        }

        public override int GetHashCode()
        {
            return (int)this.type;
        }
    }

    /// <summary>
    /// Pairs a pooled AudioSource with its id, the category of the clip it last played and the
    /// coroutine watching it.
    /// </summary>
    internal class Source
    {
        public AudioSource source;
        /// <summary>
        /// Handle of the WaitFinished coroutine, kept so Unregister can stop it; set back to null
        /// when the wait ends.
        /// </summary>
        public Coroutine routine;

        private int _id = -1;
        public ESoundCategory type = ESoundCategory.Sound;

        public Source(int a_id)
        {
            this._id = a_id;
        }

        public int id
        {
            get { return this._id; }
        }

        /// <summary>
        /// Polls once per fixed update until the source stops playing or is destroyed, then calls
        /// the delegate once and clears routine.
        /// </summary>
        public IEnumerator WaitFinished(OnFinished a_delegate)
        {
            while (this.source != null && this.source.isPlaying)
            {
                yield return new WaitForFixedUpdate();
            }

            if (a_delegate != null)
            {
                a_delegate();
            }

            this.routine = null;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Source v = obj as Source;
            if (v == null)
            {
                return false;
            }
            return (this._id == v._id);
        }

        public override int GetHashCode()
        {
            return this._id;
        }
    }

    /// <summary>
    /// Finds or creates the entry for the category, then multiplies it by the All entry. Example:
    /// Sound at 0.5 and All at 0.8 gives 0.4, while asking for All itself returns 0.8 with no
    /// multiplication. When no All entry exists yet, a new one at 1.0 is used for the product but
    /// is not added to the list.
    /// </summary>
    internal float GetVolume(ESoundCategory a_category)
    {
        Volume vol = this.volumes.Find(x => x.type == a_category);
        if (vol == null)
        {
            vol = new Volume(a_category);
            this.volumes.Add(vol);
        }

        if (a_category != ESoundCategory.All)
        {
            Volume all = this.volumes.Find(x => x.type == ESoundCategory.All);
            if (all == null)
            {
                all = new Volume(ESoundCategory.All);
            }

            return (vol.value * all.value);
        }

        return vol.value;
    }

    /// <summary>
    /// Stores the value for the category, creating its entry if needed, then pushes recomputed
    /// volumes to the matching sources. Setting All updates every pooled source, each getting its
    /// own category value times the new All value; any other category only updates sources whose
    /// last played type matches.
    /// </summary>
    internal void SetVolume(
        float a_value,
        ESoundCategory a_category = ESoundCategory.All)
    {
        Volume vol = this.volumes.Find(x => x.type == a_category);
        if (vol == null)
        {
            vol = new Volume(a_category);
            this.volumes.Add(vol);
        }
        vol.value = a_value;

        List<Source> sources = this.sources.FindAll(x => a_category == ESoundCategory.All || x.type == a_category);
        foreach (Source src in sources)
        {
            // Goes through GetVolume rather than using a_value, so the All multiplier still
            // applies.
            src.source.volume = this.GetVolume(src.type);
        }

    }

    /// <summary>
    /// Resolves the resource to a clip first; a null clip from GetClip makes this return -1, as in
    /// the clip overload.
    /// </summary>
    internal int Play(
        AudioResource a_resources,
        ESoundCategory a_type)
    {
        return this.Play(a_resources.GetClip(), a_type);
    }

    internal int Play(
        AudioClip a_clip,
        ESoundCategory a_type)
    {
        if (a_clip == null)
        {
            // -1 is the "nothing played" id, and no pooled source is touched in this case.
            return -1;
        }

        // A free source is any one that is not playing, so its previous category is overwritten
        // just below.
        Source src = GetFreeSource();

        src.type = a_type;

        // The clip is swapped only when it differs, so replaying the same clip keeps the current
        // assignment.
        if (src.source.clip != a_clip)
        {
            if (src.source.isPlaying)
            {
                src.source.Stop();
            }

            src.source.clip = a_clip;
        }
        src.source.volume = Instance.GetVolume(a_type);

        // Stopping and rewinding to zero make the clip start from the beginning even when the
        // reused source already held it.
        src.source.Stop();
        src.source.time = 0.0f;
        src.source.Play();

        return src.id;
    }

    /// <summary>
    /// Starts a watcher on the source with this id and stores its handle in routine, replacing any
    /// earlier handle; an unknown id does nothing.
    /// </summary>
    internal void Register(int a_id, OnFinished a_delegate)
    {
        Source src = this.sources.Find(x => x.id == a_id);
        if (src != null)
        {
            src.routine = StartCoroutine(src.WaitFinished(a_delegate));
        }
    }

    /// <summary>
    /// Stops the watcher before it fires, so its delegate is not called; ids with no running
    /// watcher are ignored.
    /// </summary>
    internal void Unregister(int a_id)
    {
        Source src = this.sources.Find(x => x.id == a_id);
        if (src != null && src.routine != null)
        {
            StopCoroutine(src.routine);
            src.routine = null;
        }
    }

    /// <summary>
    /// Returns the first idle source in list order, so lower ids are reused first. When every
    /// source is busy a new one is added with id equal to the current count, which keeps ids equal
    /// to list indexes.
    /// </summary>
    private Source GetFreeSource()
    {
        foreach (Source src in this.sources)
        {
            if (!src.source.isPlaying)
            {
                return src;
            }
        }

        Source newSrc = new Source(this.sources.Count);
        newSrc.source = Instance.gameObject.AddComponent<AudioSource>();
        this.sources.Add(newSrc);

        return newSrc;
    }

    internal void FadeStop(int a_key, float a_fadeDuration = 1.0f)
    {
        Source src = this.sources.Find(x => x.id == a_key);
        if (src != null)
        {
            StartCoroutine(FadeOut(src, a_fadeDuration));
        }
    }

    /// <summary>
    /// Lowers the volume linearly from 1 toward 0 over the duration, then stops the source.
    /// Example: with a 2 second duration, the volume is 0.75 after 0.5 seconds. The ramp starts at
    /// full volume whatever the category volume was, and a zero duration skips the loop and stops
    /// at once.
    /// </summary>
    IEnumerator FadeOut(Source a_source, float a_duration)
    {
        float currentDuration = a_duration;
        while (currentDuration > 0.0f && a_source.source != null && a_source.source.isPlaying)
        {
            a_source.source.volume = currentDuration / a_duration;
            yield return new WaitForEndOfFrame();
            currentDuration -= Time.deltaTime;
        }

        // Runs after the loop however it ended, including an early exit when the source stopped
        // playing on its own.
        this.Stop(a_source.id);
    }

    /// <summary>
    /// Stops the source with this id; it stays in the pool and is free for the next Play. A watcher
    /// started by Register then sees isPlaying false and runs its delegate.
    /// </summary>
    internal void Stop(int a_key)
    {
        Source src = this.sources.Find(x => x.id == a_key);
        if (src != null)
        {
            src.source.Stop();
        }
    }

    /// <summary>
    /// Matches on the category last passed to Play for each source, including sources that have
    /// already finished.
    /// </summary>
    internal void StopAllForType(ESoundCategory a_type)
    {
        List<Source> src = this.sources.FindAll(x => x.type == a_type);
        foreach (Source s in src)
        {
            s.source.Stop();
        }
    }

    /// <summary>
    /// Stopping every source also lets every registered watcher run its delegate on the next fixed
    /// update.
    /// </summary>
    internal void StopAll()
    {
        foreach (Source s in this.sources)
        {
            s.source.Stop();
        }
    }
}
