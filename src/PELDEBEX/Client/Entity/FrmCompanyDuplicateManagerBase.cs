/*
 * Fixes the generic duplicate manager to company view models and items as a non-generic class.
 */
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity
{
    public class FrmCompanyDuplicateManagerBase : FrmDuplicateManager<CompanyDuplicateViewModel, CompanyItem>
    {
        public FrmCompanyDuplicateManagerBase()
        {
        }
    }
}
