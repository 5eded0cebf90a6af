/*
 * Pairs a string key with a list of entity items, marked serializable, and counts the items;
 * subclasses add display fields of their own.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity.Model
{
    [Serializable]
    public class DuplicateViewModel<TEntityItem> where TEntityItem:IEntityItem
    {
        #region 选中项
        private string key;
        private IList<TEntityItem> entityItems;
        public string Key { get => key; set => key = value; }
        public IList<TEntityItem> EntityItems { get => entityItems; set => entityItems = value; }

        public int EntityItemNum
        {
            // Reports zero instead of throwing when EntityItems has not been set or was set to
            // null.
            get => EntityItems?.Count ?? 0;
        }
        #endregion
    }
}
