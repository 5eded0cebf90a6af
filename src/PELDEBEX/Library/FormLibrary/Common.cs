using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary;

public static class Common
{
    /// <summary>Opens the form over the centre of its owner, wholly on the owner's screen; without an owner, over the screen's centre.</summary>
    public static void CenterFormStartPosition(Form form, Form owner)
    {
        if (owner == null || !owner.Visible)
        {
            form.StartPosition = FormStartPosition.CenterScreen;
            return;
        }
        Rectangle screen = Screen.FromControl(owner).WorkingArea;
        form.StartPosition = FormStartPosition.Manual;
        form.Location = new Point(Math.Max(screen.Left, Math.Min(owner.Left + (owner.Width - form.Width) / 2, screen.Right - form.Width)),
                                  Math.Max(screen.Top, Math.Min(owner.Top + (owner.Height - form.Height) / 2, screen.Bottom - form.Height)));
    }
}
