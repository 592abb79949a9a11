using System.Windows;
using System.Windows.Media.Effects;

namespace talmerio.Functions
{
    /// <summary>
    /// Blurs the page behind an overlay and clears the blur again.
    /// </summary>
    public class Effects
    {
        public void BlurBackgroundOn(UIElement element)
        {
            element.Effect = new BlurEffect { Radius = 8 };
        }

        public void BlurBackgroundOff(UIElement element)
        {
            element.Effect = null;
        }
    }
}
