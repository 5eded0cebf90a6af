using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon;

/// <summary>
/// The icons of the controls, by index in one image list. The art is missing: every icon is a blank placeholder.
/// </summary>
public static class ControlIconList
{
    public const int AllView = 0;
    public const int Contact = 1;
    public const int Company = 2;
    public const int FindEntity = 3;

    /// <summary>How many status icons a project status can choose from.</summary>
    public const int ProjectCategoryIconCount = 8;

    private const int FirstStatusIcon = 4;
    private const int Count = FirstStatusIcon + ProjectCategoryIconCount;

    private static ImageList m_imageList;

    public static ImageList ImageList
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

    /// <summary>The index in the image list of a project status's icon.</summary>
    public static int GetStatusIconIndex(int iconIndex) => FirstStatusIcon + iconIndex % ProjectCategoryIconCount;
}
