/*
 * Holds one pending request for MSWordQueue: the file to attach and the entity whose root folder
 * receives it.
 */
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity;

public class MSWordQueueItem
{
    private string mFilename;
    private PELDEBEX.Client.Framework.Business.IEntityItem mEntityItem;

    public string Filename
    {
        get => mFilename;
        set => mFilename = value;
    }

    public PELDEBEX.Client.Framework.Business.IEntityItem EntityItem
    {
        get => mEntityItem;
        set => mEntityItem = value;
    }

    public MSWordQueueItem(PELDEBEX.Client.Framework.Business.IEntityItem entityItem, string filename)
    {
        EntityItem = entityItem;
        Filename = filename;
    }
}
