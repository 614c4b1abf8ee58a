using System.Drawing;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The colours that tell apart the roles permissions and operations come from, by index;
    /// indexes past the end start again at the first colour.
    /// </summary>
    public static class AccessControlColors
    {
        private static readonly Color[] colors =
        {
            Color.FromArgb(255, 255, 255),
            Color.FromArgb(255, 214, 153),
            Color.FromArgb(170, 214, 255),
            Color.FromArgb(190, 240, 170),
            Color.FromArgb(255, 180, 200),
            Color.FromArgb(220, 190, 255),
            Color.FromArgb(255, 250, 160),
            Color.FromArgb(160, 235, 230)
        };

        public static Color GetColor(int index)
        {
            if (index < 0)
            {
                index = 0;
            }
            return colors[index % colors.Length];
        }

        /// <summary>
        /// The index of a colour given as ARGB, or -1 when it is none of them.
        /// </summary>
        public static int GetIndex(int argb)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                if (colors[i].ToArgb() == argb)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
