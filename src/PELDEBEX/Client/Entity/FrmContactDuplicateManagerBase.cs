/*
 * Fixes the generic duplicate manager to contact view models and items as a non-generic class.
 */
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity
{
    public class FrmContactDuplicateManagerBase : FrmDuplicateManager<ContactDuplicateViewModel, ContactItem>
    {
        public FrmContactDuplicateManagerBase()
        {
        }
    }
}
