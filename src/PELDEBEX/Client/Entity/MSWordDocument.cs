/*
 * Fills a Word template's merge fields with data about a contact, a company or a project. Each
 * public Populate method records the template and target as the current job and reads the full
 * record. A loader then builds a dictionary from merge-field IDs to text and passes it to the
 * routine that fills, saves and disposes the document. The dictionary holds the fixed built-in
 * fields for the target, the owning system contact's "My" fields, and any configured dynamic field
 * whose name matches a custom-field description on the record. Close saves and quits Word and
 * releases the COM objects; unless Global.Global.DoNotSaveDocumentTemplateToDepot is set, it also
 * queues the file and clears the job state. GetFieldName pulls the field name out of a Word
 * MERGEFIELD code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.Word;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Container;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Extension;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Entity;

public partial class MSWordDocument
{
    /// <summary>
    /// Fixed IDs of the built-in merge fields, assigned in the static constructor; each is the key
    /// under which a loader stores that field's text.
    /// </summary>
    public static readonly Guid EntityFirstName;
    public static readonly Guid EntityLastName;
    public static readonly Guid EntityMiddleName;

    public static readonly Guid EntityFullName;

    //Name of person prefix (Mr., Miss, Ms., Dr, etc.)
    public static readonly Guid Prefix;
    public static readonly Guid EntityStreet1;
    public static readonly Guid EntityStreet2;
    public static readonly Guid EntityStreet3;

    public static readonly Guid EntityStreet4;

    //Address combined into one line
    public static readonly Guid EntityAddress;
    /// <summary>
    /// For a company or contact, these come from the last post address in the list that is flagged
    /// IsDefault, or stay empty when none is flagged.
    /// </summary>
    public static readonly Guid EntityCity;
    public static readonly Guid EntityProvince;
    public static readonly Guid EntityPostalCode;
    public static readonly Guid EntityCountry;

    //Phone number with isDefault property set to True.
    public static readonly Guid EntityDefaultPhone;

    /// <summary>
    /// Holds the text of the last phone whose label contains the localized string for key Work_49;
    /// the IsDefault flag plays no part here.
    /// </summary>
    public static readonly Guid EntityDefaultFax;

    //Email address with isDefault property set to True. 
    public static readonly Guid EntityDefaultEmail;

    //Title of person working in the company.
    public static readonly Guid EntityJobTitle;

    //Name of the company associated with the person.
    public static readonly Guid EntityCompanyName;
    /// <summary>
    /// Filled from the owning system contact returned by GetOwnedSystemContactId, whatever entity
    /// the document is for.
    /// </summary>
    public static readonly Guid MyFirstName;
    public static readonly Guid MyLastName;
    public static readonly Guid MyMiddleName;
    public static readonly Guid MyFullName;
    public static readonly Guid MyPrefix;
    public static readonly Guid MyDefaultAddress;
    public static readonly Guid MyDefaultPhone;
    public static readonly Guid MyDefaultFax;
    public static readonly Guid MyDefaultEmail;
    public static readonly Guid MyJobTitle;
    public static readonly Guid MyCompanyName;
    /// <summary>
    /// Filled from the last post address whose label contains the localized string for key Work_47
    /// (billing) or Work_45 (shipping); empty when no label matches.
    /// </summary>
    public static readonly Guid EntityBillingAddress;
    public static readonly Guid EntityShippingAddress;
    /// <summary>
    /// Long-date text of the project's StartDate and DueDate; only ProjectOperation adds these two
    /// keys.
    /// </summary>
    public static readonly Guid StartDate;
    public static readonly Guid EndDate;

    /// <summary>
    /// Holds MSWordTemplate.InstanceOf().AutoNumberIncrement, formatted with the invariant culture.
    /// </summary>
    public static readonly Guid AutoNumber;

    private static readonly ILogger _logger =
        AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

    /// <summary>
    /// Word COM objects; Close quits the application, releases both objects and then sets both
    /// fields to null.
    /// </summary>
    private Microsoft.Office.Interop.Word.Application _objWordApp;

    private Microsoft.Office.Interop.Word.Document _objWordDoc;

    /// <summary>
    /// Template of the job in progress. While it is non-null, every Populate method returns an
    /// empty string at once. Close clears it.
    /// </summary>
    private MSWordTemplateLong _templateLongTemp;
    /// <summary>
    /// Entity that Close puts on the queue item; for a project job it is the project itself.
    /// </summary>
    private IEntityItem _entityItem;

    /// <summary>
    /// Set only by the project-based methods; Close checks it to choose between the two queue item
    /// types.
    /// </summary>
    private ProjectItem _projectItem;

    /// <summary>
    /// File path that Close hands to the queue item; it starts out empty.
    /// </summary>
    private string _tempStoreMSWordfile;

    /// <summary>
    /// Merge field definitions, loaded once from the server in the static constructor; entries
    /// whose Id is not in _builtInFieldIds are treated as dynamic fields.
    /// </summary>
    private static readonly IList<MSWordField> _msWordFields;

    /// <summary>
    /// IDs that the loaders fill themselves, so these are skipped when dynamic fields are matched.
    /// </summary>
    private static readonly IList<Guid> _builtInFieldIds;

    /// <summary>
    /// Reads the contact or company behind item and fills the template with its values. Returns
    /// empty when a job is already in progress, when the template or its TempLoc is missing, when
    /// item is null, or when the entity type is neither Contact nor Company. Any exception is
    /// logged and also yields empty.
    /// </summary>
    public string Populate(MSWordTemplateLong templateLong, IEntityItem item)
    {
        try
        {
            if (_templateLongTemp != null) return string.Empty;
            if ((templateLong == null) || string.IsNullOrEmpty(templateLong.TempLoc) || (item == null))
                return string.Empty;
            // Close builds its queue item from these fields, so they are stored before any
            // document work begins.
            _templateLongTemp = templateLong;
            _entityItem = item;

            var result = string.Empty;
            if (item.EntityType == EntityType.Contact)
            {
                var contactLong = ContactDB.Read(item.Id);
                result = ContactOperation(templateLong, contactLong);
            }
            else if (item.EntityType == EntityType.Company)
            {
                var companyLong = CompanyDB.Read(item.Id);
                result = CompanyOperation(templateLong, companyLong);
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "MSWordDocument.Popluate");
            return string.Empty;
        }
    }

    /// <summary>
    /// Works like Populate, but also records projectItem, so Close queues an
    /// MSWordQueueItemProjectMember rather than a plain item. The merge values still come only from
    /// the contact or company; the project adds none here.
    /// </summary>
    public string PopulateProjectMember(MSWordTemplateLong templateLong, IEntityItem item, ProjectItem projectItem)
    {
        try
        {
            if (_templateLongTemp != null) return string.Empty;
            if ((templateLong == null) || string.IsNullOrEmpty(templateLong.TempLoc) || (item == null) ||
                (projectItem == null)) return string.Empty;
            _templateLongTemp = templateLong;
            _entityItem = item;
            _projectItem = projectItem;

            var result = string.Empty;
            if (item.EntityType == EntityType.Contact)
            {
                var contactLong = ContactDB.Read(item.Id);
                result = ContactOperation(templateLong, contactLong);
            }
            else if (item.EntityType == EntityType.Company)
            {
                var companyLong = CompanyDB.Read(item.Id);
                result = CompanyOperation(templateLong, companyLong);
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "MSWordDocument.Popluate");
            return string.Empty;
        }
    }

    /// <summary>
    /// Fills the template for a project from its first client company, its own custom fields and
    /// its dates. Returns empty when the project has no company linked by a Client relation, or
    /// when that company reads back as null.
    /// </summary>
    public string PopulateProject(MSWordTemplateLong templateLong, ProjectItem projectItem)
    {
        try
        {
            if (_templateLongTemp != null) return string.Empty;
            if ((templateLong == null) || string.IsNullOrEmpty(templateLong.TempLoc) || (projectItem == null))
                return string.Empty;
            _templateLongTemp = templateLong;
            // The project fills both fields, so Close queues an MSWordQueueItemProjectMember that
            // pairs the project with itself.
            _entityItem = projectItem;
            _projectItem = projectItem;

            var companies = CompanyDB.CompaniesFromEntity(projectItem, EntityRelationType.Client);

            CompanyLong companyLong = null;
            if ((companies != null) && (companies.Length > 0))
            {
                // Only the first related company is used; any further client companies are
                // ignored.
                var companyId = companies[0].Id;
                companyLong = CompanyDB.Read(companyId);
            }

            if (companyLong == null) return string.Empty;

            var result = ProjectOperation(templateLong, projectItem, companyLong);
            return result;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "MSWordDocument.PopulateProject");
            return string.Empty;
        }
    }

    /// <summary>
    /// Builds the company's merge values and passes them to the fill-and-save routine, returning
    /// whatever that routine returns.
    /// </summary>
    private string CompanyOperation(MSWordTemplateLong templateLong, CompanyLong companyLong)
    {
        var dictionary = LoadSetDefaultFieldsWithDynamicPlaceholdersForCompany(companyLong);
        var populated = PopulateAndSaveAndDisposeMSWord(templateLong, dictionary);
        return populated;
    }

    /// <summary>
    /// Builds merge values for a company. A company has no personal name, so all four name fields
    /// hold the company name, while Prefix and EntityJobTitle are empty. Keys are added with Add,
    /// so each ID may appear only once; a second Add of the same ID would throw.
    /// </summary>
    private Dictionary<Guid, string> LoadSetDefaultFieldsWithDynamicPlaceholdersForCompany(CompanyLong companyLong)
    {
        var mergeField_ValueTuples = new Dictionary<Guid, string>();
        mergeField_ValueTuples.Add(EntityFirstName, companyLong.Company.CompanyName);
        mergeField_ValueTuples.Add(EntityLastName, companyLong.Company.CompanyName);
        mergeField_ValueTuples.Add(EntityMiddleName, companyLong.Company.CompanyName);
        mergeField_ValueTuples.Add(EntityFullName, companyLong.Company.CompanyName);
        mergeField_ValueTuples.Add(Prefix, string.Empty);
        // A dynamic field is filled only when exactly one company meta has a Description equal, by
        // StringUtils.EqualsInvariant, to the field's FieldName, and the company's Extensions
        // holds a non-null value under that meta's Name. SingleOrDefault throws if two metas
        // match. CustomField.GetValue formats the stored value.
        foreach (var mSWordField in _msWordFields.Where(e => !_builtInFieldIds.Contains(e.Id)))
        {
            var companyMeta =
                companyLong.CompanyMetas.SingleOrDefault(e => StringUtils.EqualsInvariant(e.Description, mSWordField.FieldName));
            if (companyMeta == null ||
                !companyLong.Extension.Extensions.TryGetValue(companyMeta.Name, out var fieldValue) ||
                fieldValue == null) continue;

            mergeField_ValueTuples.Add(mSWordField.Id, CustomField.GetValue(companyMeta, fieldValue));
        }

        var street1 = string.Empty;
        var street2 = string.Empty;
        var street3 = string.Empty;
        var street4 = string.Empty;
        var city = string.Empty;
        var region = string.Empty;
        var zip = string.Empty;
        var country = string.Empty;
        var addressLine = string.Empty;

        // Seeded empty so the indexer assignments in the loop only replace them, and so both keys
        // exist even when there are no addresses.
        mergeField_ValueTuples.Add(EntityShippingAddress, string.Empty);
        mergeField_ValueTuples.Add(EntityBillingAddress, string.Empty);

        // The loop never stops early. If two addresses are flagged default, the later one supplies
        // every part, and the label checks follow the same last-wins rule. A single address can
        // fill the default, shipping and billing values at once.
        if ((companyLong.PostAddresses != null) && (companyLong.PostAddresses.Count > 0))
            foreach (var postAddress in companyLong.PostAddresses)
            {
                if (postAddress.IsDefault)
                {
                    street1 = postAddress.Street1;
                    street2 = postAddress.Street2;
                    street3 = postAddress.Street3;
                    street4 = postAddress.Street4;
                    addressLine = postAddress.ToString();
                    city = postAddress.City;
                    region = postAddress.Region;
                    zip = postAddress.Zip;
                    country = postAddress.Country;
                }

                // Labels are matched by a case-insensitive substring search in the current
                // culture, so a label that contains the localized string anywhere counts.
                if (postAddress.Label.IndexOf(LanguageService.GetString("Work_45"),
                        StringComparison.CurrentCultureIgnoreCase) != -1)
                    mergeField_ValueTuples[EntityShippingAddress] = postAddress.ToString();
                if (postAddress.Label.IndexOf(LanguageService.GetString("Work_47"),
                        StringComparison.CurrentCultureIgnoreCase) != -1)
                    mergeField_ValueTuples[EntityBillingAddress] = postAddress.ToString();
            }

        // Added after the loop so a company with no default address still gets every address key,
        // each holding empty text.
        mergeField_ValueTuples.Add(EntityStreet1, street1);
        mergeField_ValueTuples.Add(EntityStreet2, street2);
        mergeField_ValueTuples.Add(EntityStreet3, street3);
        mergeField_ValueTuples.Add(EntityStreet4, street4);
        mergeField_ValueTuples.Add(EntityCity, city);
        mergeField_ValueTuples.Add(EntityProvince, region);
        mergeField_ValueTuples.Add(EntityPostalCode, zip);
        mergeField_ValueTuples.Add(EntityCountry, country);
        mergeField_ValueTuples.Add(EntityAddress, addressLine);

        // The last phone flagged IsDefault wins; the value is empty when none is flagged.
        var defaultPhone = string.Empty;
        if ((companyLong.PhoneNumbers != null) && (companyLong.PhoneNumbers.Count > 0))
            foreach (var phoneDefault in companyLong.PhoneNumbers)
                if (phoneDefault.IsDefault)
                    defaultPhone = phoneDefault.ToString();
        mergeField_ValueTuples.Add(EntityDefaultPhone, defaultPhone);

        // Chosen by label, not by IsDefault, so one number can fill both the phone field and the
        // fax field.
        var faxPhone = string.Empty;
        if ((companyLong.PhoneNumbers != null) && (companyLong.PhoneNumbers.Count > 0))
            foreach (var phoneDefault in companyLong.PhoneNumbers)
                if (phoneDefault.Label.IndexOf(LanguageService.GetString("Work_49"),
                        StringComparison.CurrentCultureIgnoreCase) != -1)
                    faxPhone = phoneDefault.ToString();

        mergeField_ValueTuples.Add(EntityDefaultFax, faxPhone);

        var defaultEmail = string.Empty;
        if ((companyLong.EmailAddresses != null) && (companyLong.EmailAddresses.Count > 0))
            foreach (var email in companyLong.EmailAddresses)
                if (email.IsDefault)
                    defaultEmail = email.Email;
        mergeField_ValueTuples.Add(EntityDefaultEmail, defaultEmail);
        mergeField_ValueTuples.Add(EntityJobTitle, string.Empty);

        mergeField_ValueTuples.Add(EntityCompanyName, companyLong.Company.CompanyName);
        // The "My" fields describe the owning system contact reported by the server, not the
        // company; that contact is read in full to reach its addresses, phones and emails.
        var systemContactId = ServerProvider.Server.ContactDB.GetOwnedSystemContactId();
        var systemContactLong = ContactDB.Read(systemContactId);

        mergeField_ValueTuples.Add(MyFirstName, systemContactLong.Contact.FirstName);
        mergeField_ValueTuples.Add(MyLastName, systemContactLong.Contact.LastName);
        mergeField_ValueTuples.Add(MyMiddleName, systemContactLong.Contact.MiddleName);
        // First and last name are joined with one space: "Ana" and "Ruiz" give "Ana Ruiz", and a
        // null last name leaves "Ana " with a trailing space.
        mergeField_ValueTuples.Add(MyFullName, systemContactLong.Contact.FirstName + @" " + systemContactLong.Contact.LastName);
        mergeField_ValueTuples.Add(MyPrefix, systemContactLong.Contact.Prefix);

        var defaultPostAddress = string.Empty;
        if ((systemContactLong.PostAddresses != null) && (systemContactLong.PostAddresses.Count > 0))
            foreach (var postAddress in systemContactLong.PostAddresses)
                if (postAddress.IsDefault)
                    defaultPostAddress = postAddress.ToString();
        mergeField_ValueTuples.Add(MyDefaultAddress, defaultPostAddress);

        var myDefaultPhone = string.Empty;
        if ((systemContactLong.PhoneNumbers != null) && (systemContactLong.PhoneNumbers.Count > 0))
            foreach (var phoneDefault in systemContactLong.PhoneNumbers)
                if (phoneDefault.IsDefault)
                    myDefaultPhone = phoneDefault.ToString();
        mergeField_ValueTuples.Add(MyDefaultPhone, myDefaultPhone);

        var myFaxPhone = string.Empty;
        if ((systemContactLong.PhoneNumbers != null) && (systemContactLong.PhoneNumbers.Count > 0))
            foreach (var phoneDefault in systemContactLong.PhoneNumbers)
                if (phoneDefault.Label.IndexOf(LanguageService.GetString("Work_49"),
                        StringComparison.CurrentCultureIgnoreCase) != -1)
                    myFaxPhone = phoneDefault.ToString();

        mergeField_ValueTuples.Add(MyDefaultFax, myFaxPhone);

        var myDefaultEmail = string.Empty;
        if ((systemContactLong.EmailAddresses != null) && (systemContactLong.EmailAddresses.Count > 0))
            foreach (var email in systemContactLong.EmailAddresses)
                if (email.IsDefault)
                    myDefaultEmail = email.Email;
        mergeField_ValueTuples.Add(MyDefaultEmail, myDefaultEmail);

        mergeField_ValueTuples.Add(MyJobTitle, systemContactLong.Contact.JobTitle);
        // Only the first company linked to the system contact by a Work relation is used; the
        // value is empty when there is none.
        var companies = CompanyDB.CompaniesFromEntity(new ContactItem(systemContactId), EntityRelationType.Work);
        var myCompanyName = string.Empty;
        if ((companies != null) && (companies.Length > 0)) myCompanyName = companies[0].CompanyName;
        mergeField_ValueTuples.Add(MyCompanyName, myCompanyName);
        // Formatted with the invariant culture so the text does not depend on the user's locale.
        mergeField_ValueTuples.Add(AutoNumber,
            MSWordTemplate.InstanceOf().AutoNumberIncrement
                .ToString(CultureInfo.InvariantCulture));

        return mergeField_ValueTuples;
    }

    /// <summary>
    /// Starts from the client company's values, adds the project dates, then applies the project's
    /// custom fields. These use the indexer rather than Add, so a project value overwrites a
    /// company value for the same dynamic field. For example, if both records have a meta described
    /// as "Budget", the project's value is the one merged.
    /// </summary>
    private string ProjectOperation(MSWordTemplateLong templateLong, ProjectItem projectItem, CompanyLong companyLong)
    {
        var dictionary = LoadSetDefaultFieldsWithDynamicPlaceholdersForCompany(companyLong);
        // ToLongDateString uses the current culture's long date pattern.
        dictionary.Add(StartDate, projectItem.StartDate.ToLongDateString());
        dictionary.Add(EndDate, projectItem.DueDate.ToLongDateString());
        var dynamicFields = _msWordFields.Where(e => !_builtInFieldIds.Contains(e.Id));
        // The project is read by Id here to obtain its metas and extension values for the
        // dynamic-field matching below.
        var projectLong = ProjectDB.Read(projectItem.Id);
        foreach (var mSWordField in dynamicFields)
        {
            var projectMeta =
                projectLong.ProjectMetas.SingleOrDefault(e =>
                    StringUtils.EqualsInvariant(e.Description, mSWordField.FieldName));
            if (projectMeta == null ||
                !projectLong.Extension.Extensions.TryGetValue(projectMeta.Name, out var fieldValue) ||
                fieldValue == null) continue;

            dictionary[mSWordField.Id] =
                CustomField.GetValue(projectMeta, fieldValue);
        }

        // Added only when absent, because Add throws on a key that is already present.
        if (!dictionary.ContainsKey(AutoNumber))
            dictionary.Add(AutoNumber,
                MSWordTemplate.InstanceOf().AutoNumberIncrement
                    .ToString(CultureInfo.InvariantCulture));

        return PopulateAndSaveAndDisposeMSWord(templateLong, dictionary);
    }

    /// <summary>
    /// Builds the contact's merge values and passes them to the fill-and-save routine.
    /// </summary>
    private string ContactOperation(MSWordTemplateLong templateLong, ContactLong contactLong)
    {
        var dictionary = LoadSetDefaultFieldsWithDynamicPlaceholdersForContact(contactLong);
        return PopulateAndSaveAndDisposeMSWord(templateLong, dictionary);
    }

    /// <summary>
    /// Saves the document, quits Word, releases both COM objects and then hands the file to
    /// MSWordQueue. A failure before the release is logged as a warning and skips the release.
    /// Queuing and clearing happen in the outer finally, but only when
    /// Global.Global.DoNotSaveDocumentTemplateToDepot is false. Otherwise _templateLongTemp stays
    /// set, and later Populate calls on this instance return empty.
    /// </summary>
    private void Close()
    {
        try
        {
            try
            {
                _objWordDoc.Save();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "MSWord.Close");
            }
            finally
            {
                // Runs in finally so Word is told to quit even when Save throws.
                _objWordApp.Application.Quit();
            }

            // Released only after Quit has run.
            Marshal.ReleaseComObject(_objWordApp);
            Marshal.ReleaseComObject(_objWordDoc);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "MSWordDocument.Close");
        }
        finally
        {
            if (!Global.Global.DoNotSaveDocumentTemplateToDepot)
            {
                // Without a project, the item carries just the entity and the file path; with a
                // project, the project-member item carries both.
                MSWordQueue.InstanceOf().Enqueque(_projectItem == null
                    ? new MSWordQueueItem(_entityItem, _tempStoreMSWordfile)
                    : new MSWordQueueItemProjectMember(_entityItem, _projectItem, _tempStoreMSWordfile));

                _templateLongTemp = null;
                _objWordApp = null;
                _objWordDoc = null;
            }
        }
    }

    /// <summary>
    /// Builds merge values for a contact in the same layout as the company loader, but the name,
    /// prefix and job title come from the contact itself. Exceptions are logged and rethrown, so
    /// the caller's handler turns them into an empty result.
    /// </summary>
    private Dictionary<Guid, string> LoadSetDefaultFieldsWithDynamicPlaceholdersForContact(ContactLong contactLong)
    {
        try
        {
            // Joined like the "My" name, so "Ana" and "Ruiz" give "Ana Ruiz".
            var myFullName = contactLong.Contact.FirstName + @" " + contactLong.Contact.LastName;
            var dictionary = new Dictionary<Guid, string>
            {
                { EntityFirstName, contactLong.Contact.FirstName },
                { EntityLastName, contactLong.Contact.LastName },
                { EntityMiddleName, contactLong.Contact.MiddleName },
                { EntityFullName, myFullName },
                { Prefix, contactLong.Contact.Prefix }
            };

            // Follows the same matching rule as the company loader, using the contact's metas and
            // extension values; two metas with the same Description make SingleOrDefault throw.
            foreach (var mSWordField in _msWordFields.Where(e => !_builtInFieldIds.Contains(e.Id)))
            {
                var contactMeta =
                    contactLong.ContactMetas.SingleOrDefault(e =>
                        StringUtils.EqualsInvariant(e.Description, mSWordField.FieldName));
                if (contactMeta == null ||
                    !contactLong.Extension.Extensions.TryGetValue(contactMeta.Name, out var fieldValue) ||
                    fieldValue == null)
                    continue;

                dictionary.Add(mSWordField.Id,
                    CustomField.GetValue(contactMeta, fieldValue));
            }

            //address
            var street1 = string.Empty;
            var street2 = string.Empty;
            var street3 = string.Empty;
            var street4 = string.Empty;
            var city = string.Empty;
            var region = string.Empty;
            var zip = string.Empty;
            var country = string.Empty;
            var addressLine = string.Empty;

            // Seeded empty so the loop only overwrites them and both keys always exist.
            dictionary.Add(EntityShippingAddress, string.Empty);
            dictionary.Add(EntityBillingAddress, string.Empty);

            // Last-wins rule again: the final default address supplies the parts, and the final
            // label match supplies shipping or billing.
            if ((contactLong.PostAddresses != null) && (contactLong.PostAddresses.Count > 0))
                foreach (var postAddress in contactLong.PostAddresses)
                {
                    if (postAddress.IsDefault)
                    {
                        street1 = postAddress.Street1;
                        street2 = postAddress.Street2;
                        street3 = postAddress.Street3;
                        street4 = postAddress.Street4;
                        city = postAddress.City;
                        region = postAddress.Region;
                        zip = postAddress.Zip;
                        country = postAddress.Country;
                        addressLine = postAddress.ToString();
                    }

                    if (postAddress.Label.IndexOf(LanguageService.GetString("Work_45"),
                            StringComparison.CurrentCultureIgnoreCase) != -1)
                        dictionary[EntityShippingAddress] = postAddress.ToString();
                    if (postAddress.Label.IndexOf(LanguageService.GetString("Work_47"),
                            StringComparison.CurrentCultureIgnoreCase) != -1)
                        dictionary[EntityBillingAddress] = postAddress.ToString();
                }


            dictionary.Add(EntityStreet1, street1);
            dictionary.Add(EntityStreet2, street2);
            dictionary.Add(EntityStreet3, street3);
            dictionary.Add(EntityStreet4, street4);
            dictionary.Add(EntityCity, city);
            dictionary.Add(EntityProvince, region);
            dictionary.Add(EntityPostalCode, zip);
            dictionary.Add(EntityCountry, country);
            dictionary.Add(EntityAddress, addressLine);

            //phone (default)
            var defaultPhone = string.Empty;
            if ((contactLong.PhoneNumbers != null) && (contactLong.PhoneNumbers.Count > 0))
                foreach (var phoneDefault in contactLong.PhoneNumbers)
                    if (phoneDefault.IsDefault)
                        defaultPhone = phoneDefault.ToString();
            dictionary.Add(EntityDefaultPhone, defaultPhone);

            //fax
            var faxPhone = string.Empty;
            if ((contactLong.PhoneNumbers != null) && (contactLong.PhoneNumbers.Count > 0))
                foreach (var phoneDefault in contactLong.PhoneNumbers)
                    if (phoneDefault.Label.IndexOf(LanguageService.GetString("Work_49"),
                            StringComparison.CurrentCultureIgnoreCase) != -1)
                        faxPhone = phoneDefault.ToString();
            dictionary.Add(EntityDefaultFax, faxPhone);

            //email (default)
            var defaultEmail = string.Empty;
            if ((contactLong.EmailAddresses != null) && (contactLong.EmailAddresses.Count > 0))
                foreach (var email in contactLong.EmailAddresses)
                    if (email.IsDefault)
                        defaultEmail = email.Email;
            dictionary.Add(EntityDefaultEmail, defaultEmail);
            //job title
            dictionary.Add(EntityJobTitle, contactLong.Contact.JobTitle);

            //company
            var companies = CompanyDB.CompaniesFromEntity(new ContactItem(contactLong.Contact.Id), EntityRelationType.Work);
            // Only the first company linked to the contact by a Work relation fills
            // EntityCompanyName; the value is empty when there is none.
            var companyNameMain = string.Empty;
            if ((companies != null) && (companies.Length > 0)) companyNameMain = companies[0].CompanyName;
            dictionary.Add(EntityCompanyName, companyNameMain);

            // The "My" fields come from the owning system contact, read in full as in the company
            // loader.
            var systemContactId = ServerProvider.Server.ContactDB.GetOwnedSystemContactId();
            var systemContactLong = ContactDB.Read(systemContactId);

            dictionary.Add(MyFirstName, systemContactLong.Contact.FirstName);
            dictionary.Add(MyLastName, systemContactLong.Contact.LastName);
            dictionary.Add(MyMiddleName, systemContactLong.Contact.MiddleName);
            // Same "First Last" joining as elsewhere, written with string.Format; a null part
            // formats as empty text.
            dictionary.Add(MyFullName,
                string.Format("{0} {1}",
                    systemContactLong.Contact.FirstName, systemContactLong.Contact.LastName));
            dictionary.Add(MyPrefix, systemContactLong.Contact.Prefix);

            var defaultPostAddress = string.Empty;
            if ((systemContactLong.PostAddresses != null) && (systemContactLong.PostAddresses.Count > 0))
                foreach (var postAddress in systemContactLong.PostAddresses)
                    if (postAddress.IsDefault)
                        defaultPostAddress = postAddress.ToString();
            dictionary.Add(MyDefaultAddress, defaultPostAddress);

            var myDefaultPhone = string.Empty;
            if ((systemContactLong.PhoneNumbers != null) && (systemContactLong.PhoneNumbers.Count > 0))
                foreach (var phoneDefault in systemContactLong.PhoneNumbers)
                    if (phoneDefault.IsDefault)
                        myDefaultPhone = phoneDefault.ToString();
            dictionary.Add(MyDefaultPhone, myDefaultPhone);

            var myFaxPhone = string.Empty;
            if ((systemContactLong.PhoneNumbers != null) && (systemContactLong.PhoneNumbers.Count > 0))
                foreach (var phoneDefault in systemContactLong.PhoneNumbers)
                    if (phoneDefault.Label.IndexOf(LanguageService.GetString("Work_49"),
                            StringComparison.CurrentCultureIgnoreCase) != -1)
                        myFaxPhone = phoneDefault.ToString();

            dictionary.Add(MyDefaultFax, myFaxPhone);

            var myDefaultEmail = string.Empty;
            if ((systemContactLong.EmailAddresses != null) && (systemContactLong.EmailAddresses.Count > 0))
                foreach (var email in systemContactLong.EmailAddresses)
                    if (email.IsDefault)
                        myDefaultEmail = email.Email;
            dictionary.Add(MyDefaultEmail, myDefaultEmail);

            dictionary.Add(MyJobTitle, systemContactLong.Contact.JobTitle);

            // The variable is reused, now holding the system contact's Work companies instead of
            // the target contact's.
            companies = CompanyDB.CompaniesFromEntity(new ContactItem(systemContactId), EntityRelationType.Work);
            var myCompanyName = string.Empty;
            if ((companies != null) && (companies.Length > 0)) myCompanyName = companies[0].CompanyName;
            dictionary.Add(MyCompanyName, myCompanyName);
            // Added unconditionally here; the dictionary has no AutoNumber key before this point.
            dictionary.Add(AutoNumber,
                MSWordTemplate.InstanceOf().AutoNumberIncrement
                    .ToString(CultureInfo.InvariantCulture));

            return dictionary;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "MSWordDocument.LoadSetDefaultFieldsWithDynamicPlaceholdersForContact:");
            throw;
        }
    }

    /// <summary>
    /// Returns the name that follows the MERGEFIELD keyword, with any switches removed. For
    /// example, " MERGEFIELD  City \* MERGEFORMAT " is trimmed, cut at the first backslash to
    /// "MERGEFIELD  City ", stripped of its first 10 characters (the keyword) and trimmed again,
    /// giving "City". A code that does not start with MERGEFIELD gives empty text.
    /// </summary>
    public static string GetFieldName(string mergeFieldCode)
    {
        try
        {
            var fieldCode = mergeFieldCode.Trim();
            var lastIndex = fieldCode.IndexOf("\\", StringComparison.Ordinal);
            if (!fieldCode.StartsWith("MERGEFIELD")) return string.Empty;
            // With no switches, only the 10-character keyword is dropped, so "MERGEFIELD Name"
            // gives "Name".
            if (lastIndex < 0) return fieldCode.Remove(0, 10).Trim();
            // A backslash directly after the keyword, at index 10 as in "MERGEFIELD\b", leaves no
            // name to return, so the result is empty.
            if (lastIndex < 11)
                return string.Empty;
            return fieldCode.Remove(lastIndex).Remove(0, 10).Trim();
        }
        catch (Exception ex)
        {
            // A null code makes Trim throw; the exception and the input are logged, and the method
            // returns empty.
            _logger.LogError(ex, "MSWordMergeFiledHelper.GetFieldName");
            _logger.LogDebug("MergeField:{fieldName}", mergeFieldCode);
        }

        return string.Empty;
    }

    /// <summary>
    /// Starts with an empty file path and no job in progress.
    /// </summary>
    public MSWordDocument()
    {
        _tempStoreMSWordfile = string.Empty;
    }

    /// <summary>
    /// Assigns the fixed field IDs, loads the merge field definitions from the server, and lists
    /// the built-in IDs. It runs once, on first use of the type. An exception thrown here surfaces
    /// as a TypeInitializationException, and the type stays unusable for the rest of the process.
    /// </summary>
    static MSWordDocument()
    {
        EntityFirstName = new Guid("9344017B-20A9-49BA-850D-5797449E52FE");
        EntityLastName = new Guid("B9696272-DD0F-4C3C-BDE5-51D518E30902");
        EntityMiddleName = new Guid("CC35FA00-9A27-40DC-B06C-00C3722231D7");

        EntityFullName = new Guid("E7FC31F4-259F-4F33-B37F-BB897F0BCBF4");

        //Name of person prefix (Mr., Miss, Ms., Dr, etc.)
        Prefix = new Guid("9a3cb3c6-bd9b-48ff-9196-1a329d8e6d33");
        EntityStreet1 = new Guid("737B9C23-DD28-4190-936E-02F8293F6D2F");
        EntityStreet2 = new Guid("A301D7BF-0F8C-47C3-9275-A157DE4EE626");
        EntityStreet3 = new Guid("00FB432A-64E1-47E9-8980-B1C2A84D4220");

        EntityStreet4 = new Guid("B2211EA8-C897-4F2D-8284-7692A8915A63");

        //Address combined into one line
        EntityAddress = new Guid("8BCE2529-EE44-4B2B-8A1F-CFDB739FF612");
        EntityCity = new Guid("F957AD71-6D39-4314-9A69-6EEC088C4DEF");
        EntityProvince = new Guid("0225201B-4FC7-41AF-AAE8-2449A4C2F6D9");
        EntityPostalCode = new Guid("95C1F02E-C370-47F2-B688-E766F317EAF1");
        EntityCountry = new Guid("E9878B10-8923-4A99-9159-49E19B236A24");

        //Phone number with isDefault property set to True.
        EntityDefaultPhone = new Guid("D42879D3-934D-4256-A819-23496E87391C");

        EntityDefaultFax = new Guid("E9068C42-042D-4CC0-80C7-3657D4667C29");

        //Email address with isDefault property set to True. 
        EntityDefaultEmail = new Guid("041411FD-7BAF-4F77-80D7-187A92C9AED6");

        //Title of person working in the company.
        EntityJobTitle = new Guid("E0E8A84F-F4DA-4F98-86F1-9E6A3E60F6DC");

        //Name of the company associated with the person.
        EntityCompanyName = new Guid("08F0B9ED-0F72-453D-A661-088B8EE50D85");
        MyFirstName = new Guid("52A2DB96-F4FC-40D4-A163-C1756FE9536C");
        MyLastName = new Guid("E00297A7-F5DC-481F-97AD-2B59B306A9F1");
        MyMiddleName = new Guid("FFA9566A-5147-4CCC-8D3A-19509301D16F");
        MyFullName = new Guid("184B5636-0E51-4815-840C-3F764B691266");
        MyPrefix = new Guid("2320FE14-90DA-48D2-B585-A7FCA61E09CB");
        MyDefaultAddress = new Guid("9C9F3525-DD23-48E4-B8C8-968A55515C39");
        MyDefaultPhone = new Guid("AACC5BF6-1DE0-4D28-802E-32C82D37A7CA");
        MyDefaultFax = new Guid("E1967708-ED3F-4EB3-9D00-E863B83145C2");
        MyDefaultEmail = new Guid("7C7E7CB0-BA62-46C7-BCC8-9DB79E32B431");
        MyJobTitle = new Guid("29D096D2-EDD7-406E-9560-FE16A6028437");
        MyCompanyName = new Guid("A9BF6430-1F49-446D-A0BC-B53A52A7C470");
        EntityBillingAddress = new Guid("B9CE1C54-8EB1-4AC4-8384-B36184134610");
        EntityShippingAddress = new Guid("B73EB1CD-C563-4FDF-AB00-A872307FC96E");
        StartDate = new Guid("a451621e-b646-42b1-bf81-323cc1509cbb");
        EndDate = new Guid("caa9b14a-4683-4fcf-9ecc-4fe27ee3e198");

        AutoNumber = new Guid("9b1ff915-4315-4bd5-adff-49536e8ba752");

        // Loaded from the server once; all instances share the same list.
        _msWordFields = ServerProvider.Server.MSWordFieldDB.LoadAll();

        // Includes StartDate, EndDate and AutoNumber. Any field definition whose Id is missing
        // from this list is matched against custom-field descriptions by the loaders.
        _builtInFieldIds = new List<Guid>
        {
            EntityFirstName,
            EntityLastName,
            EntityMiddleName,
            EntityFullName,
            Prefix,
            EntityStreet1,
            EntityStreet2,
            EntityStreet3,
            EntityStreet4,
            EntityAddress,
            EntityCity,
            EntityProvince,
            EntityPostalCode,
            EntityCountry,
            EntityDefaultPhone,
            EntityDefaultFax,
            EntityDefaultEmail,
            EntityJobTitle,
            EntityCompanyName,
            MyFirstName,
            MyLastName,
            MyMiddleName,
            MyFullName,
            MyPrefix,
            MyDefaultAddress,
            MyDefaultPhone,
            MyDefaultFax,
            MyDefaultEmail,
            MyJobTitle,
            MyCompanyName,
            EntityBillingAddress,
            EntityShippingAddress,
            StartDate,
            EndDate,
            AutoNumber
        };
    }
}
