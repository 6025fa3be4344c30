// Stand-in for the Unity engine: mono clips, sources that play them in real time, and their spectrum.
using System;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular }

    public class AudioClip : Object
    {
        internal float[] samples;
        public int frequency;

        /// <summary>For the host: a clip of mono samples at frequency samples a second.</summary>
        public AudioClip(string name, float[] samples, int frequency)
        {
            this.name = name;
            this.samples = samples;
            this.frequency = frequency;
        }

        public float length => (float)samples.Length / frequency;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float time, pitch = 1, volume = 1;
        AudioClip playing;

        public bool isPlaying => playing != null;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
                return;
            playing = clip;
            time = 0;
        }

        /// <summary>Audio runs in real time while the game runs in scaled time.</summary>
        internal void Advance()
        {
            if (playing == null)
                return;
            time += Time.deltaTime / Time.timeScale;
            if (time >= playing.length)
                playing = null;
        }

        /// <summary>The magnitudes of the Fourier transform of the next 2n samples, times the volume, over n.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int n = samples.Length, start = playing == null ? 0 : (int)(time * playing.frequency);
            for (int k = 0; k < n; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; playing != null && j < 2 * n; j++)
                {
                    float s = start + j < playing.samples.Length ? playing.samples[start + j] : 0;
                    re += s * Math.Cos(Math.PI * k * j / n);
                    im -= s * Math.Sin(Math.PI * k * j / n);
                }
                samples[k] = (float)(Math.Sqrt(re * re + im * im) * volume / n);
            }
        }
    }
}
