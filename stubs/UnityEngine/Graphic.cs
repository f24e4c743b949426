// Part of the Unity engine stand-in: the base of UI graphics; only the colour is kept.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color mColor = Color.white;

        public virtual Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }
    }
}
