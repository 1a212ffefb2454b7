using System.Collections.Generic;
using OpenTK;
using OpenTK.Audio.OpenAL;

namespace GLSV
{
    /// <summary>
    /// Sounds placed in the scene (millimetres) and the listener that hears them.
    /// </summary>
    public class Audio3D
    {
        private List<Sound3D> _sounds = new List<Sound3D>();

        /// <summary>
        /// The sounds in the order they were added.
        /// </summary>
        public List<Sound3D> ListSounds
        {
            get { return _sounds; }
        }

        /// <summary>
        /// Adds a sound from a mono wav file at a scene position. A sound added with the id of an
        /// earlier one replaces it in its place in ListSounds, so a scene loaded again keeps its
        /// indices and does not play twice.
        /// </summary>
        public void AddSound(Vector3d position, string wavPath, int id)
        {
            Sound3D sound = new Sound3D(position, wavPath, id);
            int index = _sounds.FindIndex(s => s.Id == id);
            if (index < 0)
            {
                _sounds.Add(sound);
                return;
            }
            _sounds[index].Destroy();
            _sounds[index] = sound;
        }

        /// <summary>
        /// Stops and frees every sound and empties ListSounds.
        /// </summary>
        public void Destroy()
        {
            _sounds.ForEach(s => s.Destroy());
            _sounds.Clear();
        }

        /// <summary>
        /// Places the listener and points it: forward is where it faces, up its top.
        /// </summary>
        public void SetListener(Vector3d position, Vector3d forward, Vector3d up)
        {
            AudioDevice.Open();
            AL.Listener(ALListener3f.Position, (float)position.X, (float)position.Y, (float)position.Z);
            Vector3 at = (Vector3)forward;
            Vector3 top = (Vector3)up;
            AL.Listener(ALListenerfv.Orientation, ref at, ref top);
        }
    }
}
