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
        System.Collections.Generic.List<IEntityItem> iEntityItemList = new System.Collections.Generic.List<IEntityItem>();
        if (entityType == EntityType.Contact)
            iEntityItemList.AddRange((System.Collections.Generic.IEnumerable<IEntityItem>) ContactDB.LoadAllContacts());
        else if (entityType == EntityType.Company)
            iEntityItemList.AddRange((System.Collections.Generic.IEnumerable<IEntityItem>) CompanyDB.LoadAllCompanies());
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<IEntityItem>> itemsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<IEntityItem>>();
        foreach (IEntityItem guidFieldEntity in iEntityItemList)
        {
            string key = (string) null;
            if (entityType == EntityType.Contact)
            {
                string firstName = ((ContactItem) guidFieldEntity).FirstName;
                string lastName = ((ContactItem) guidFieldEntity).LastName;
                if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
                    continue;
                key = ((ContactItem) guidFieldEntity).FirstName + StringTable.Get(14708) + ((ContactItem) guidFieldEntity).LastName;
            }
            else if (entityType == EntityType.Company)
            {
                if (string.IsNullOrEmpty(((CompanyItem) guidFieldEntity).CompanyName))
                    continue;
                key = ((CompanyItem) guidFieldEntity).CompanyName;
            }
            if (!string.IsNullOrEmpty(key))
            {
                if (!itemsByName.ContainsKey(key))
                    itemsByName[key] = (System.Collections.Generic.IList<IEntityItem>) new System.Collections.Generic.List<IEntityItem>();
                itemsByName[key].Add(guidFieldEntity);
            }
        }
        string[] array = new string[itemsByName.Keys.Count];
        itemsByName.Keys.CopyTo(array, 0);
        System.Collections.Generic.List<string> stringList = new System.Collections.Generic.List<string>();
        stringList.AddRange((System.Collections.Generic.IEnumerable<string>) array);
        stringList.Sort();
        string[] sortedNames = stringList.ToArray();
        System.Collections.Generic.Dictionary<IEntityItem, System.Collections.Generic.IList<IEntityItem>> mergeTargets = new System.Collections.Generic.Dictionary<IEntityItem, System.Collections.Generic.IList<IEntityItem>>();
        foreach (string name in sortedNames)
        {
            System.Collections.Generic.IList<IEntityItem> sameNameItems = itemsByName[name];
            if (sameNameItems.Count >= 1)
            {
                IEntityItem target = (IEntityItem) null;
                System.Collections.Generic.IList<IEntityItem> ownItems = (System.Collections.Generic.IList<IEntityItem>) new System.Collections.Generic.List<IEntityItem>();
                foreach (IEntityItem entityItem in (System.Collections.Generic.IEnumerable<IEntityItem>) sameNameItems)
                {
                    if (((IOwnerBase) entityItem).OwnerId != Global.Global.LoginUserId)
                        target = entityItem;
                    if (((IOwnerBase) entityItem).OwnerId == Global.Global.LoginUserId && !entityItem.IfSystem)
                        ownItems.Add(entityItem);
                }
                if (target != null && ownItems.Count != 0)
                    mergeTargets.Add(target, ownItems);
            }
        }
        if (mergeTargets.Count == 0)
        {
            PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(18832)), LanguageService.GetString(StringTable.Get(18928)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return true;
        }
        PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(19030), (object) mergeTargets.Count), LanguageService.GetString(StringTable.Get(19130)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        foreach (System.Collections.Generic.KeyValuePair<IEntityItem, System.Collections.Generic.IList<IEntityItem>> keyValuePair in mergeTargets)
        {
            IEntityItem target = keyValuePair.Key;
            System.Collections.Generic.IList<IEntityItem> itemsToMerge = keyValuePair.Value;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            foreach (IEntityItem guidFieldEntity in (System.Collections.Generic.IEnumerable<IEntityItem>) itemsToMerge)
            {
                stringBuilder.AppendFormat(LanguageService.GetString(StringTable.Get(19236)), (object) guidFieldEntity.Name, string.IsNullOrEmpty(guidFieldEntity.EmailAddress) ? (object) LanguageService.GetString(StringTable.Get(19316)) : (object) guidFieldEntity.EmailAddress, (object) UserDB.UserFromUserId(((IOwnerBase) guidFieldEntity).OwnerId).Name);
                stringBuilder.AppendLine();
            }
            string mergedText = stringBuilder.ToString();
            string targetText = LanguageService.GetString(StringTable.Get(19236), (object) target.Name, (object) target.EmailAddress, (object) UserDB.UserFromUserId(((IOwnerBase) target).OwnerId).Name);
            if (!confirmMerge)
            {
                this.SelectEntity(target);
                DialogResult answer = PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.Get(19388), (object) mergedText, (object) targetText), LanguageService.GetString(StringTable.Get(19480)), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.No)
                    continue;
                if (answer == DialogResult.Cancel)
                    break;
            }
            try
            {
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
        SelectItemsArgs selectItemsArgs = new SelectItemsArgs(entityItem.EntityType, (System.Collections.Generic.IList<IEntityItem>) new IEntityItem[1]{entityItem});
        Actions.PerformAction(StringTable.Get(5158), StringTable.Get(5214), (object) this, (System.EventArgs) new PELDEBEX.Client.Framework.Main.Shell.EventArgs.ShowNavBarItemArgs(PELDEBEX.Client.Framework.Main.Shell.Types.Utils.ConvertEntityType(entityItem.EntityType)));
        Actions.PerformAction(StringTable.Get(2746), StringTable.Get(5296), (object) this, (System.EventArgs) selectItemsArgs);
    }
}
