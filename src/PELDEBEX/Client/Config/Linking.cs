namespace PELDEBEX.Client.Config;

/// <summary>
/// The linking settings: which related contacts and companies are shared along when an item is linked.
/// </summary>
public enum Linking
{
    /// <summary>A contact put on a desk brings its companies.</summary>
    AllowShareContactsCompanies,
    /// <summary>A company put on a desk brings its contacts.</summary>
    AllowShareCompanysContacts,
    /// <summary>A contact added to a project brings its companies.</summary>
    AllowShareContactsCompaniesProject,
    /// <summary>A company added to a project brings its contacts.</summary>
    AllowShareCompanysContactsProject,
    /// <summary>A project's new contacts go to the desks the project is on.</summary>
    AllowShareProjectContacts,
    /// <summary>A project's new companies go to the desks the project is on.</summary>
    AllowShareProjectCompanies
}
