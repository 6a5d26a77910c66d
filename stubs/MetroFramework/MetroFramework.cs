// Stand-in for the MetroFramework UI library, which NuGet does not serve here: only the types,
// members and values that MainForm and its designer use, each dressing the WinForms class it
// names. A style is a colour: Style with UseStyleColors sets a control's ForeColor.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle
    {
        Silver = KnownColor.Silver,
        Blue = KnownColor.Blue,
        Orange = KnownColor.Orange,
        Purple = KnownColor.Purple
    }

    public enum MetroLabelSize
    {
        Small = 8
    }

    public enum MetroLabelWeight
    {
        Bold = FontStyle.Bold
    }

    internal static class MetroColors
    {
        internal static Color Of(MetroColorStyle style)
        {
            return Color.FromKnownColor((KnownColor)style);
        }

        // Setting ForeColor repaints the control in its new colour
        internal static void Apply(Control control, MetroColorStyle style, bool useStyleColors)
        {
            if (useStyleColors)
            {
                control.ForeColor = Of(style);
            }
        }
    }
}

namespace MetroFramework.Drawing
{
    public enum MetroBorderStyle
    {
        None,
        FixedSingle
    }
}

namespace MetroFramework.Components
{
    /// <summary>
    /// Only adds itself to the container and gives the other controls no properties, unlike the
    /// library's extender, which provides a style setting to each control.
    /// </summary>
    public class MetroStyleExtender : Component
    {
        public MetroStyleExtender(IContainer container)
        {
            container.Add(this);
        }
    }
}

namespace MetroFramework.Forms
{
    using MetroFramework.Drawing;

    /// <summary>
    /// A plain WinForms form that only draws a one-pixel ForeColor border for FixedSingle, unlike
    /// the library's MetroForm, which hides the system frame and paints its own title bar.
    /// </summary>
    public class MetroForm : Form
    {
        private MetroBorderStyle borderStyle;

        public MetroBorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle == MetroBorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
            }
        }
    }
}

namespace MetroFramework.Controls
{
    public class MetroLabel : Label
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private bool useStyleColors;

        public MetroColorStyle Style
        {
            get { return style; }
            set { style = value; MetroColors.Apply(this, style, useStyleColors); }
        }

        public bool UseStyleColors
        {
            get { return useStyleColors; }
            set { useStyleColors = value; MetroColors.Apply(this, style, useStyleColors); }
        }

        public MetroLabelSize FontSize
        {
            get { return (MetroLabelSize)(int)Font.Size; }
            set { Font = new Font(Font.FontFamily, (float)value, Font.Style); }
        }

        public MetroLabelWeight FontWeight
        {
            get { return (MetroLabelWeight)Font.Style; }
            set { Font = new Font(Font, (FontStyle)value); }
        }
    }

    public class MetroTextBox : TextBox
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private bool useStyleColors;

        public MetroColorStyle Style
        {
            get { return style; }
            set { style = value; MetroColors.Apply(this, style, useStyleColors); }
        }

        public bool UseStyleColors
        {
            get { return useStyleColors; }
            set { useStyleColors = value; MetroColors.Apply(this, style, useStyleColors); }
        }
    }

    public class MetroButton : Button
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private bool highlight;

        public MetroColorStyle Style
        {
            get { return style; }
            set { style = value; Invalidate(); }
        }

        public bool Highlight
        {
            get { return highlight; }
            set { highlight = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (highlight)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, MetroColors.Of(style), ButtonBorderStyle.Solid);
            }
        }
    }
}
