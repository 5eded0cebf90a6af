using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

/// <summary>
/// A user as a business item: a system item standing for the user's own contact; what he owns belongs to him.
/// </summary>
public class UserItem : EntityItem
{
    public UserItem(User user) : base(EntityType.User, user.Id)
    {
        Name = user.Name;
        OwnerId = user.Id;
        IfSystem = true;
        SystemId = user.ContactId;
    }
}
