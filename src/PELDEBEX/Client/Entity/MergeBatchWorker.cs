/*
 * Finds duplicate contacts or companies by name and merges the logged-in user's own copies into a
 * copy owned by someone else. All records of the chosen type are loaded and grouped by name. The
 * groups are walked in sorted order to pick a target and the user's merge sources. Each pair is
 * then handed to MergeWorker, with a confirmation dialog per group when the second tuple value is
 * false. A failed merge is logged and shown without stopping the others, and the result is always
 * true.
 */
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity;

public class MergeBatchWorker : PELDEBEX.Library.FormLibrary.AsyncWorker<System.Tuple<PELDEBEX.ServerCluster.Object.EntityType, bool>, bool>
{
    protected override bool _Run(System.Tuple<PELDEBEX.ServerCluster.Object.EntityType, bool> data)
    {
        EntityType entityType = data.Item1;
        bool confirmMerge = data.Item2;
        System.Collections.Generic.List<IEntityItem> allItems = new System.Collections.Generic.List<IEntityItem>();
        if (entityType == EntityType.Contact)
            allItems.AddRange(ContactDB.LoadAllContacts());
        else if (entityType == EntityType.Company)
            allItems.AddRange(CompanyDB.LoadAllCompanies());
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<IEntityItem>> itemsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<IEntityItem>>();
        foreach (IEntityItem item in allItems)
        {
            // Records without a usable name are never merged: contacts need both a first and a
            // last name, and companies need a company name.
            string key = null;
            if (entityType == EntityType.Contact)
            {
                string firstName = ((ContactItem) item).FirstName;
                string lastName = ((ContactItem) item).LastName;
                if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
                    continue;
                // The key joins the first and last name with a separator string, so two contacts
                // share a group only when both names match exactly, case included.
                key = ((ContactItem) item).FirstName + StringTable.Get(14708) + ((ContactItem) item).LastName;
            }
            else if (entityType == EntityType.Company)
            {
                if (string.IsNullOrEmpty(((CompanyItem) item).CompanyName))
                    continue;
                key = ((CompanyItem) item).CompanyName;
            }
            if (!string.IsNullOrEmpty(key))
            {
                if (!itemsByName.ContainsKey(key))
                    itemsByName[key] = new System.Collections.Generic.List<IEntityItem>();
                itemsByName[key].Add(item);
            }
        }
        string[] names = new string[itemsByName.Keys.Count];
        itemsByName.Keys.CopyTo(names, 0);
        System.Collections.Generic.List<string> nameList = new System.Collections.Generic.List<string>();
        nameList.AddRange(names);
        nameList.Sort();
        string[] sortedNames = nameList.ToArray();
        System.Collections.Generic.Dictionary<IEntityItem, System.Collections.Generic.IList<IEntityItem>> mergeTargets = new System.Collections.Generic.Dictionary<IEntityItem, System.Collections.Generic.IList<IEntityItem>>();
        foreach (string name in sortedNames)
        {
            System.Collections.Generic.IList<IEntityItem> sameNameItems = itemsByName[name];
            if (sameNameItems.Count >= 1)
            {
                IEntityItem target = null;
                System.Collections.Generic.IList<IEntityItem> ownItems = new System.Collections.Generic.List<IEntityItem>();
                foreach (IEntityItem entityItem in sameNameItems)
                {
                    // The target is the last record in the group owned by another user. The
                    // sources are the user's own non-system records. Example: a group of [A owned
                    // by X, B by the user, C by Y, D by the user and system] gives target C and
                    // sources [B].
                    if (((IOwnerBase) entityItem).OwnerId != Global.Global.LoginUserId)
                        target = entityItem;
                    if (((IOwnerBase) entityItem).OwnerId == Global.Global.LoginUserId && !entityItem.IfSystem)
                        ownItems.Add(entityItem);
                }
                // A group is merged only when it has both a foreign target and at least one own
                // source. Groups holding only own records, or only foreign ones, are left alone.
                if (target != null && ownItems.Count != 0)
                    mergeTargets.Add(target, ownItems);
            }
        }
        if (mergeTargets.Count == 0)
        {
            PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(18832)), LanguageService.GetString(StringTable.Get(18928)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // With nothing to merge, an information box is shown and the run still returns true.
            return true;
        }
        PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(19030), mergeTargets.Count), LanguageService.GetString(StringTable.Get(19130)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        foreach (System.Collections.Generic.KeyValuePair<IEntityItem, System.Collections.Generic.IList<IEntityItem>> keyValuePair in mergeTargets)
        {
            IEntityItem target = keyValuePair.Key;
            System.Collections.Generic.IList<IEntityItem> itemsToMerge = keyValuePair.Value;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            foreach (IEntityItem item in itemsToMerge)
            {
                // Adds one line per source with its name, its email (a placeholder text when
                // empty) and its owner's name, for the confirmation dialog.
                stringBuilder.AppendFormat(LanguageService.GetString(StringTable.Get(19236)), item.Name, string.IsNullOrEmpty(item.EmailAddress) ? LanguageService.GetString(StringTable.Get(19316)) : item.EmailAddress, UserDB.UserFromUserId(((IOwnerBase) item).OwnerId).Name);
                stringBuilder.AppendLine();
            }
            string mergedText = stringBuilder.ToString();
            string targetText = LanguageService.GetString(StringTable.Get(19236), target.Name, target.EmailAddress, UserDB.UserFromUserId(((IOwnerBase) target).OwnerId).Name);
            if (!confirmMerge)
            {
                // The target is selected in the main view before asking. No skips this group,
                // Cancel stops all remaining groups, and Yes merges.
                this.SelectEntity(target);
                DialogResult answer = PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(19388), mergedText, targetText), LanguageService.GetString(StringTable.Get(19480)), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.No)
                    continue;
                if (answer == DialogResult.Cancel)
                    break;
            }
            try
            {
                // Each group is merged by its own MergeWorker run, one after another. An exception
                // affects only this group.
                new MergeWorker().Run(new System.Tuple<IEntityItem, System.Collections.Generic.IList<IEntityItem>>(target, itemsToMerge), true, true, Global.Global.FrmMain);
            }
            catch (System.Exception ex)
            {
                m_logger.LogError(ex, StringTable.Get(19578));
                PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(7088)), LanguageService.GetString(StringTable.Get(7176)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        return true;
    }

    private void SelectEntity(IEntityItem entityItem)
    {
        // Switches the navigation bar to the entity's type before selecting the item in it.
        SelectItemsArgs selectItemsArgs = new SelectItemsArgs(entityItem.EntityType, new IEntityItem[1]{entityItem});
        Actions.PerformAction(StringTable.Get(5158), StringTable.Get(5214), this, new PELDEBEX.Client.Framework.Main.Shell.EventArgs.ShowNavBarItemArgs(PELDEBEX.Client.Framework.Main.Shell.Types.Utils.ConvertEntityType(entityItem.EntityType)));
        Actions.PerformAction(StringTable.Get(2746), StringTable.Get(5296), this, selectItemsArgs);
    }
}
