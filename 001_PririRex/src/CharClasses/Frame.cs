namespace PririRex.CharClasses
{
    /// <summary>
    /// One drawing of a character: the parts a keyframe's FrameRef points to.
    /// </summary>
    public class Frame
    {
        private Part[] parts;

        public Frame(int partCount)
        {
            parts = new Part[partCount];
            for (int i = 0; i < parts.Length; i++)
                parts[i] = new Part();
        }

        public Part[] Parts
        {
            get { return parts; }
        }
    }
}
