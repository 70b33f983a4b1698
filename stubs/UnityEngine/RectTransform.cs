// Part of the Unity stand-in: the UI transform; its layout values are kept as plain state.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 size;
        private Vector2 minOffset;
        private Vector2 maxOffset;

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        public Vector2 offsetMin
        {
            get { return minOffset; }
            set { minOffset = value; }
        }

        public Vector2 offsetMax
        {
            get { return maxOffset; }
            set { maxOffset = value; }
        }
    }
}
