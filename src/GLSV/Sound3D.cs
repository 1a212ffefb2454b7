using System;
using OpenTK;
using OpenTK.Audio.OpenAL;

namespace GLSV
{
    /// <summary>
    /// A sound at a position in the scene, in millimetres; its level falls with its distance to
    /// Audio3D's listener.
    /// </summary>
    public class Sound3D
    {
        /// <summary>
        /// Distance in millimetres within which a sound plays at full level; beyond it the level
        /// falls as REFERENCE_MM / distance (OpenAL's inverse distance model, rolloff 1).
        /// </summary>
        private const float REFERENCE_MM = 100;

        private int _source;
        private int _buffer;
        private Vector3d _position;

        /// <summary>
        /// Loads a mono wav file (OpenAL places mono sounds only) at a position.
        /// </summary>
        public Sound3D(Vector3d position, string wavPath, int id)
        {
            Id = id;
            _buffer = AudioDevice.LoadBuffer(wavPath);
            _source = AL.GenSource();
            AL.Source(_source, ALSourcei.Buffer, _buffer);
            AL.Source(_source, ALSourcef.ReferenceDistance, REFERENCE_MM);
            AL.Source(_source, ALSourcef.RolloffFactor, 1f);
            setPosition(position);
        }

        /// <summary>
        /// The id given to AddSound.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Plays the sound from its start, once or looping.
        /// </summary>
        public void Play(Loops loops)
        {
            AL.Source(_source, ALSourceb.Looping, loops == Loops.LOOP_FOREVER);
            AL.SourcePlay(_source);
        }

        public void setPosition(Vector3d position)
        {
            _position = position;
            AL.Source(_source, ALSource3f.Position, (float)position.X, (float)position.Y, (float)position.Z);
        }

        public Vector3d getPosition()
        {
            return _position;
        }

        /// <summary>
        /// Sets the sound's gain (1 = as recorded); a negative gain is taken as 0. OpenAL caps the gain
        /// at the source's maximum gain, raised here so that a gain above 1 is louder.
        /// </summary>
        public void AjustVolume(float gain)
        {
            AL.Source(_source, ALSourcef.MaxGain, Math.Max(1f, gain));
            AL.Source(_source, ALSourcef.Gain, Math.Max(0f, gain));
        }

        /// <summary>
        /// Stops the sound and frees it.
        /// </summary>
        internal void Destroy()
        {
            AL.SourceStop(_source);
            AL.DeleteSource(_source);
            AL.DeleteBuffer(_buffer);
        }
    }
}
