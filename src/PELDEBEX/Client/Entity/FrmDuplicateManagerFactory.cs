/*
 * Maps an entity item type to its duplicate-management form by exact type equality; only
 * ContactItem and CompanyItem are recognised, and subclasses do not match.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// 根据实体类型创建相应的重复管理窗体
    /// </summary>
    public class FrmDuplicateManagerFactory
    {
        public Form CreateFrmDuplicateManager(Type entityItemType)
        {
            if (entityItemType == typeof(ContactItem))
            {
                return new FrmContactDuplicateManager();
            }
            else if (entityItemType == typeof(CompanyItem))
            {
                return new FrmCompanyDuplicateManager();
            }
            // Any other type, null included, yields null, so callers must check before showing.
            return null;
        }
    }
}
