/*
 * Collects requests to attach a saved file to an entity, or to a project member's project, and
 * passes them one by one to the document module from a timer thread. A single shared instance owns
 * a queue guarded by a reader-writer lock. Callers add items with Enqueque, and the one-second
 * timer drains the whole queue under the same writer lock, so adding and draining never overlap.
 * The timer is stopped while draining and started again in the finally block, also after a
 * failure.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using System.Collections.Generic;
using System.Timers;

namespace PELDEBEX.Client.Entity;

public class MSWordQueue
{
    /// <summary>
    /// Milliseconds to wait for the writer lock. If it is not granted in time, AcquireWriterLock
    /// throws and the enqueue or drain does not happen.
    /// </summary>
    public const int AcquireLockTimeout = 10000;
    private static MSWordQueue s_MSWordQueue;
    private readonly System.Threading.ReaderWriterLock mReaderWriterLock;
    private readonly Queue<MSWordQueueItem> mQueue;
    private readonly Timer mTimer;

    private MSWordQueue()
    {
        mQueue = new Queue<MSWordQueueItem>();
        mTimer = new Timer(1000);
        mReaderWriterLock = new System.Threading.ReaderWriterLock();
        mTimer.Elapsed += OnTimedEvent;
        mTimer.Start();
    }

    /// <summary>
    /// Created on first call. The constructor starts the timer, so queued items are processed from
    /// then on.
    /// </summary>
    public static MSWordQueue InstanceOf()
    {
        if (s_MSWordQueue == null)
            s_MSWordQueue = new MSWordQueue();
        return s_MSWordQueue;
    }

    private void OnTimedEvent(object sender, ElapsedEventArgs args)
    {
        mReaderWriterLock.AcquireWriterLock(AcquireLockTimeout);
        try
        {
            mTimer.Stop();
            while (mQueue.Count > 0)
            {
                MSWordQueueItem queueItem = mQueue.Dequeue();
                if (queueItem != null)
                {
                    // Exact type match, so a project member item takes the second branch even
                    // though it derives from MSWordQueueItem. Items of any other derived type are
                    // dequeued and dropped.
                    if (queueItem.GetType() == typeof (MSWordQueueItem))
                        AssociateDocument(queueItem.EntityItem, queueItem.Filename);
                    else if (queueItem.GetType() == typeof (MSWordQueueItemProjectMember))
                    {
                        MSWordQueueItemProjectMember queueItemProjectMember = (MSWordQueueItemProjectMember) queueItem;
                        AssociateProjectDocument(queueItemProjectMember.EntityItem, queueItemProjectMember.Project, queueItemProjectMember.Filename);
                    }
                }
            }
        }
        finally
        {
            // Restarted even when an association throws. Items still queued at that point wait for
            // the next tick.
            mTimer.Start();
            mReaderWriterLock.ReleaseWriterLock();
        }
    }

    public void Enqueque(MSWordQueueItem queueItem)
    {
        mReaderWriterLock.AcquireWriterLock(AcquireLockTimeout);
        try
        {
            mQueue.Enqueue(queueItem);
        }
        finally
        {
            mReaderWriterLock.ReleaseWriterLock();
        }
    }

    private void AssociateDocument(IEntityItem entityItem, string filename)
    {
        string[] filelst = new string[]{filename};
        FolderShort folderShort = ServerProvider.Server.FolderDB.FolderRoot(new PELDEBEX.ServerCluster.Object.Entity(entityItem.EntityType, entityItem.Id));
        AssociateEventArgs associateEventArgs = new AssociateEventArgs(filelst, entityItem, entityItem.Name, folderShort, null);
        associateEventArgs.IfSkipConfirm = false;
        associateEventArgs.PreferCurrentFolder = true;
        // When the module under this key has no primary module yet, another action is performed
        // first, before the association action is sent.
        if (ModuleInfoCollection.InstanceOf()[StringTable.Get(18300)].PrimaryModule == null)
        {
            Actions.PerformAction(StringTable.Get(18402), StringTable.Get(18490), this, new CurrentContentArgs(ItemType.Module));
        }
        Actions.PerformAction(StringTable.Get(18300), StringTable.Get(18574), this, associateEventArgs);
    }

    private void AssociateProjectDocument(IEntityItem entityItem, ProjectItem project, string filename)
    {
        string[] filelst = new string[]{filename};
        FolderShort folderShort = ServerProvider.Server.FolderDB.FolderRoot(new PELDEBEX.ServerCluster.Object.Entity(project.EntityType, project.Id));
        AssociateEventArgs associateEventArgs = new AssociateEventArgs(filelst, project, project.Name, folderShort, null);
        associateEventArgs.IfSkipConfirm = false;
        associateEventArgs.PreferCurrentFolder = true;
        // The project is selected before the document action runs. The file goes to the project's
        // root folder under the project's name; the member entity passed in is not used.
        System.EventArgs selectArgs = new SelectItemsArgs(EntityType.Project, new IEntityItem[]{project});
        Actions.PerformAction(StringTable.Get(2746), StringTable.Get(5296), this, selectArgs);
        if (ModuleInfoCollection.InstanceOf()[StringTable.Get(18300)].PrimaryModule == null)
        {
            Actions.PerformAction(StringTable.Get(18402), StringTable.Get(18490), this, new CurrentContentArgs(ItemType.Module));
        }
        Actions.PerformAction(StringTable.Get(18300), StringTable.Get(18574), this, associateEventArgs);
    }
}
