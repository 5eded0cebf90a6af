namespace PELDEBEX.Client.Access.Proxy;

/// <summary>
/// The PELDEBEX server as the client sees it: one interface a table.
/// </summary>
public interface IClientImpl
{
    IContactDB ContactDB { get; }
    ICompanyDB CompanyDB { get; }
    IUserDB UserDB { get; }
    IPermissionDB PermissionDB { get; }
    IProjectDB ProjectDB { get; }
    IEntityRelationDB EntityRelationDB { get; }
    ICategoryDB CategoryDB { get; }
    IAdministrationDB AdministrationDB { get; }
    IMSWordTemplateDB MSWordTemplateDB { get; }
    IMSWordFieldDB MSWordFieldDB { get; }
    IFolderDB FolderDB { get; }
    IPhoneNumberDB PhoneNumberDB { get; }
    ITaskTemplateListBuildDB TaskTemplateListBuildDB { get; }
}
