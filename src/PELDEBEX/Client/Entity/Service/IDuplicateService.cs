/*
 * Declares an interface with two asynchronous, cancellable operations: one returns a list of
 * duplicate view models and the other takes one target entity item plus a list of entity items.
 */
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework.Business;
using System.Threading.Tasks;
using System.Threading;
/*<separator>*/

namespace PELDEBEX.Client.Entity.Service {
    public interface IDuplicateService<TDuplicateViewModel, TEntityItem> where TDuplicateViewModel : PELDEBEX.Client.Entity.Model.DuplicateViewModel<TEntityItem> where TEntityItem : PELDEBEX.Client.Framework.Business.IEntityItem {
        /// <summary>
        /// Each returned view model is constrained to wrap the same TEntityItem type that
        /// MergeDuplicateItems accepts.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<TDuplicateViewModel>> FindDuplicateItems(System.Threading.CancellationToken cancellationToken = default);
        System.Threading.Tasks.Task MergeDuplicateItems(TEntityItem mergeToItem, System.Collections.Generic.IList<TEntityItem> mergeList, System.Threading.CancellationToken cancellationToken = default);
    }
}
