// Stand-in for the native image engine's window/level interface for DR images (the curve and the fractional window
// centre/width of the active image), which the window/level DR tool window drives. The engine here holds no pixel data:
// the active image (one per engine, whichever interface reads it) starts with the identity curve over the full window,
// and the values set are kept and read back.
namespace ZenlaDex.Pacs.ImageDisplay
{
    public class WindowLevelDRInterface
    {
        private static string curveName = "Linear";
        private static float[] curve = new float[] { 0f, 0f, 1f, 1f };
        private static float center = 0.5f;
        private static float window = 1f;

        public string GetName()
        {
            return curveName;
        }

        /// <summary>
        /// The curve as interleaved x,y pairs.
        /// </summary>
        public float[] GetCurve()
        {
            return (float[])curve.Clone();
        }

        /// <summary>
        /// The active image's window as fractions of its pixel range.
        /// </summary>
        public void GetFracWl(ref float fCenter, ref float fWindow)
        {
            fCenter = center;
            fWindow = window;
        }

        public void SetFracWl(float fCenter, float fWindow)
        {
            center = fCenter;
            window = fWindow;
        }

        public void SetNewCurve(string name, float[] xValues, float[] yValues)
        {
            curveName = name;
            int count = System.Math.Min(xValues.Length, yValues.Length);
            curve = new float[count * 2];
            for (int index = 0; index < count; index++)
            {
                curve[index * 2] = xValues[index];
                curve[index * 2 + 1] = yValues[index];
            }
        }

        /// <summary>
        /// Redraws the active image with the current curve and window (nothing to redraw without pixel data).
        /// </summary>
        public void RefreshScreenImage()
        {
        }
    }
}
