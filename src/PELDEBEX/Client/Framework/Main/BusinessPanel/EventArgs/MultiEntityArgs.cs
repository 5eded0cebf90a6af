using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

/// <summary>
/// Carries several entities: the business panel's selection, or the items a command acts on.
/// </summary>
public class MultiEntityArgs : System.EventArgs
{
    public MultiEntityArgs(IList<IEntityItem> entities) => Entities = entities.ToArray();

    public IEntityItem[] Entities { get; }
}
