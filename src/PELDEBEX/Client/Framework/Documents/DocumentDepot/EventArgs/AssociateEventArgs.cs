/*
 * Carries a request to attach files to an entity's document folder, along with the entity's
 * display name, the folder and a tree node.
 */
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;

/// <summary>
/// Asks the document depot to associate files with an entity's folder.
/// </summary>
public class AssociateEventArgs : System.EventArgs
{
    public AssociateEventArgs(object data, IEntityItem entityItem, string entityName, FolderShort folder, TreeListNode node)
    {
        Data = data;
        EntityItem = entityItem;
        EntityName = entityName;
        Folder = folder;
        Node = node;
    }

    /// <summary>The files: their paths.</summary>
    public object Data { get; }
    public IEntityItem EntityItem { get; }
    public string EntityName { get; }
    public FolderShort Folder { get; }
    public TreeListNode Node { get; }
    /// <summary>
    /// The constructor takes neither flag, so both start false; the sender must set them after
    /// construction.
    /// </summary>
    public bool IfSkipConfirm { get; set; }
    public bool PreferCurrentFolder { get; set; }
}
