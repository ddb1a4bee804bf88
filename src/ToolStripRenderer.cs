/*
 * Supplies a color table for tool strips with a three-stop gradient, built either from three given
 * colors or from one base color. When built from one color, the middle and end stops are darker by
 * 50 and 40 per channel, clamped to 0–255. Panel gradients are fixed grey shades.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
    class ToolStripRenderer : ProfessionalColorTable
    {
        private Color colorA;
        private Color colorB;
        private Color colorC;

        public override Color ToolStripGradientBegin
        {
            get { return this.colorA; }
        }

        public override Color ToolStripGradientMiddle
        {
            get { return this.colorB; }
        }

        public override Color ToolStripGradientEnd
        {
            get { return this.colorC; }
        }

        /// <summary>
        /// Clamps a channel value to the byte range 0–255.
        /// </summary>
        private int AbsZeroNigogo(int val)
        {
            if (val > 255) return 255;
            if (val < 0) return 0;
            return val;
        }
        public override Color ToolStripPanelGradientBegin
        {
            get { return Color.Gray; }
        }

        public override Color ToolStripPanelGradientEnd
        {
            get { return Color.DarkGray; }
        }

        public ToolStripRenderer(Color orgColor)
        {
            colorA = orgColor;
            int val1 = 0x32;//50
            int val2 = 0x28;//40
            // For the base color (200,100,30), the middle becomes (150,50,0) and the end
            // (160,60,0), since 30−50 and 30−40 clamp to 0.
            colorB = Color.FromArgb(AbsZeroNigogo(orgColor.R - val1), AbsZeroNigogo(orgColor.G - val1), AbsZeroNigogo(orgColor.B - val1));
            colorC = Color.FromArgb(AbsZeroNigogo(orgColor.R - val2), AbsZeroNigogo(orgColor.G - val2), AbsZeroNigogo(orgColor.B - val2));
        }

        public ToolStripRenderer(Color orgColorA, Color orgColorB, Color orgColorC)
        {
            colorA = orgColorA;
            colorB = orgColorB;
            colorC = orgColorC;
        }
    }
}
