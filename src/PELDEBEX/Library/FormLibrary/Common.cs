using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary;

public static class Common
{
    /// <summary>Opens the form over the centre of its owner; without an owner, over the screen's.</summary>
    public static void CenterFormStartPosition(Form form, Form owner) =>
        form.StartPosition = owner != null && owner.Visible ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
}
