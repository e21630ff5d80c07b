/*
 * Switches a radius-10 blur on a canvas on and off. Off clears any effect the canvas has, not just
 * this blur.
 */
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace velvibex.Functions
{
    public class Effects
    {
        public void BlurBackgroundOn(Canvas cPanel)
        {
            cPanel.Effect = new BlurEffect
            {
                Radius = 10
            };
        }

        public void BlurBackgroundOff(Canvas cPanel)
        {
            cPanel.Effect = null;
        }
    }
}
