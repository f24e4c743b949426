// Part of the Unity engine stand-in: a particle system's play state; no particles exist.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Like Unity's modules, a view onto the system: setting enabled changes the system.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem mSystem;

            internal EmissionModule(ParticleSystem system)
            {
                mSystem = system;
            }

            public bool enabled
            {
                get { return mSystem.mIsEmissionEnabled; }
                set { mSystem.mIsEmissionEnabled = value; }
            }
        }

        private bool mIsPlaying;
        private bool mIsEmissionEnabled = true;

        public bool isPlaying => mIsPlaying;

        public bool isEmitting => mIsPlaying && mIsEmissionEnabled;

        public EmissionModule emission => new EmissionModule(this);

        public void Play()
        {
            Play(true);
        }

        /// <summary>
        /// With withChildren, the particle systems of the child objects play too.
        /// </summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in GetSystems(withChildren))
            {
                system.mIsPlaying = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in GetSystems(withChildren))
            {
                system.mIsPlaying = false;
            }
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        private ParticleSystem[] GetSystems(bool withChildren)
        {
            return withChildren ? mGameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal override void OnLeftActiveScene()
        {
            mIsPlaying = false;
        }
    }
}
