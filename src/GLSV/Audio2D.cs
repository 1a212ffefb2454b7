using OpenTK.Audio.OpenAL;

namespace GLSV
{
    /// <summary>
    /// One track of background sound (mp3 or wav), heard the same wherever the listener is.
    /// </summary>
    public class Audio2D
    {
        private int _source;
        private int _buffer;
        private int _volume = 100;

        /// <summary>
        /// Loads a .mp3 or .wav file, releasing any track loaded before.
        /// </summary>
        public void Load(string path)
        {
            Destroy();
            _buffer = AudioDevice.LoadBuffer(path);
            _source = AL.GenSource();
            AL.Source(_source, ALSourcei.Buffer, _buffer);
            // Relative to the listener at its own origin: Audio3D's listener moves do not reach it.
            AL.Source(_source, ALSourceb.SourceRelative, true);
            AL.Source(_source, ALSourcef.Gain, _volume / 100f);
        }

        /// <summary>
        /// Plays the loaded track from its start, once or looping.
        /// </summary>
        public void Play(Loops loops)
        {
            AL.Source(_source, ALSourceb.Looping, loops == Loops.LOOP_FOREVER);
            AL.SourcePlay(_source);
        }

        /// <summary>
        /// Volume from 0 (silent) to 100 (full).
        /// </summary>
        public int Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                if (_source != 0)
                    AL.Source(_source, ALSourcef.Gain, _volume / 100f);
            }
        }

        /// <summary>
        /// Stops the track and frees it; with nothing loaded it does nothing.
        /// </summary>
        public void Destroy()
        {
            if (_source == 0)
                return;
            AL.SourceStop(_source);
            AL.DeleteSource(_source);
            AL.DeleteBuffer(_buffer);
            _source = 0;
            _buffer = 0;
        }
    }
}
