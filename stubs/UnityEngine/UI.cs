// Stand-in for the Unity engine's UI: Text, Image and Slider keep what they would show.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        private float m_Value;

        /// <summary>
        /// Kept between 0 and maxValue.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, 0, maxValue); }
        }
    }
}
