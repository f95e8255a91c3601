// A stand-in for XNA Framework 2.0: audio. Nothing is played; each cue asked for is recorded.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile)
        {
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }

        public void Dispose()
        {
        }
    }

    public class SoundBank : IDisposable
    {
        /// <summary>
        /// The names of the cues played, by any sound bank, in order.
        /// </summary>
        internal static readonly List<string> PlayedCues = new List<string>();

        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public void PlayCue(string name)
        {
            lock (PlayedCues)
            {
                PlayedCues.Add(name);
            }
        }

        public void Dispose()
        {
        }
    }
}
