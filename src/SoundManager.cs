/*
 * Plays a looping background track and one-shot effects through AudioSource components added to
 * one SoundManager object, loading clips from Resources under Audio/. The instance property
 * creates that object on first use when none is stored. Each effect gets its own source, kept in
 * audios until Update or StopAllEffect destroys it. Volumes come from GameManager.instance.Volume
 * when playback starts, and Mute and CancelMute switch that saved value between 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;

    public class SoundManager : MonoBehaviour
    {
        public AudioSource bgAudio;
        public AudioClip BG;
        public AudioSource shortAudio;
        private static SoundManager _instance;

        /// <summary>
        /// There is no lookup of an existing scene component: the first access with _instance unset
        /// builds a new object named SoundManager.
        /// </summary>
        public static SoundManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "SoundManager";
                    _instance = go.AddComponent<SoundManager>();

                    return _instance;
                }
                else
                {
                    return _instance;
                }
            }
        }


        public void PlaySoundBG()
        {
            // Any previous background source is destroyed before a new one is added, so repeated
            // calls keep a single looping track.
            if (bgAudio != null)
            {
                Debug.Log("bgAudio has already defined");
                Destroy(bgAudio);
            }

            bgAudio = gameObject.AddComponent<AudioSource>();
            bgAudio.clip = Resources.Load<AudioClip>("Audio/" + "BG");
            bgAudio.loop = true;
            bgAudio.volume = GameManager.instance.Volume;
            bgAudio.Play();
        }

        public void PlayerSound(string name)
        {
            // A new source for each call lets effects overlap; shortAudio refers only to the
            // newest one.
            shortAudio = gameObject.AddComponent<AudioSource>();
            shortAudio.clip = Resources.Load<AudioClip>("Audio/" + name);
            shortAudio.loop = false;
            audios.Add(shortAudio);
            shortAudio.volume = GameManager.instance.Volume;
            shortAudio.Play();
        }

        public List<AudioSource> audios = new List<AudioSource>();

        void Update()
        {
            // Frees one-shot sources once they stop playing, so components do not pile up on this
            // object.
            for (int i = 0; i < audios.Count; i++)
            {
                if (!audios[i].isPlaying)
                {
                    Destroy(audios[i]);
                    audios.Remove(audios[i]);
                }
            }
        }

        public void PauseBG()
        {
            if (bgAudio != null)
            {
                bgAudio.Pause();
            }
        }

        public void ContinueBG()
        {
            if (bgAudio != null)
            {
                bgAudio.Play();
            }
        }

        /// <summary>
        /// Walks backwards so removal leaves the earlier indices unchanged; stopped sources are
        /// destroyed as in Update.
        /// </summary>
        public void StopAllEffect()
        {
            for (int i = audios.Count - 1; i >= 0; i--)
            {
                audios[i].Stop();
                Destroy(audios[i]);
                audios.Remove(audios[i]);
            }
        }

        public void StopBG()
        {
            // Only the component is destroyed. After the end of the frame bgAudio compares equal
            // to null, so PauseBG and ContinueBG do nothing until PlaySoundBG runs again.
            Destroy(bgAudio);
        }

        /// <summary>
        /// Mute and CancelMute save the volume, and set it on the background source if there is one.
        /// </summary>
        public void Mute()
        {
            GameManager.instance.Volume = 0;
            if (bgAudio != null)
            {
                bgAudio.volume = 0;
            }
        }

        public void CancelMute()
        {
            GameManager.instance.Volume = 1;
            if (bgAudio != null)
            {
                bgAudio.volume = 1;
            }
        }
    }
