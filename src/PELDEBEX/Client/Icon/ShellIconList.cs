using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon;

/// <summary>
/// The icons of the shell's items, by index in one image list. The art is missing: every icon is a blank placeholder.
/// </summary>
public class ShellIconList
{
    public const int ProjectDefaultCategory = 0;
    private const int Count = 1;

    private static readonly ShellIconList m_instance = new ShellIconList();
    private ImageList m_imageList;

    public static ShellIconList InstanceOf() => m_instance;

    public ImageList ImageList
    {
        get
        {
            if (m_imageList == null)
            {
                m_imageList = new ImageList { ImageSize = new Size(16, 16) };
                for (int i = 0; i < Count; i++) m_imageList.Images.Add(new Bitmap(16, 16));
            }
            return m_imageList;
        }
    }
}
