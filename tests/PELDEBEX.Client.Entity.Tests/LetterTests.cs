/*
 * Fills the default letter template through MSWordDocument for contacts, companies, projects and
 * project participants. Each saved file is opened in Word to read its merge fields back as (name,
 * result) pairs. Recording modules stand in for the document depot and other modules, so the tests
 * can check which item and folder a letter is associated with, or that nothing is sent. A global
 * setting changed by a test is reset in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Word;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class LetterTests
{
    /// <summary>
    /// Module key the depot recordings listen under.
    /// </summary>
    private const string Depot = "Documents.DocumentDepot";
    private static readonly Guid Ben = Id(103), Acme = Id(201), Relaunch = Id(301);

    private static Guid Id(int n) => new Guid($"00000000-0000-0000-0000-{n:D12}");

    /// <summary>
    /// Reads the default letter template from the server on every call, so each test starts from a
    /// fresh copy.
    /// </summary>
    private static MSWordTemplateLong Template() => ServerProvider.Server.MSWordTemplateDB.ReadDefault(MSWordTemplateType.Letter);

    /// <summary>The saved letter's merge fields (name, result); the file is deleted.</summary>
    private static List<(string, string)> Fields(string path)
    {
        // Opens the file in a new Word instance, reads each field's name from its code and its
        // displayed result, then quits Word and deletes the file, so a path can be passed only
        // once.
        var word = new ApplicationClass();
        var fields = word.Documents.Open(path).Fields.Select(m => (MSWordDocument.GetFieldName(m.Code.Text), m.Result.Text)).ToList();
        word.Quit();
        File.Delete(path);
        return fields;
    }

    [UiFact]
    public void ContactLetterHoldsTheContactsAndTheUsersDataAndGoesToTheContactsFolder()
    {
        var server = Ui.Login();
        ContactLong ben = server.Data.Contacts.First(m => m.Contact.Id == Ben);
        // The custom field is described in lower case, yet the expected CustomerNo entry shows the
        // value is matched to the merge field all the same.
        ben.ContactMetas.Add(new ContactMeta { Name = "cf_7", Description = "customerno" });
        ben.Extension.Extensions["cf_7"] = 4711;
        using var depot = new RecordingModule(Depot);

        string path = new MSWordDocument().Populate(Template(), new ContactItem(ben));

        var fields = Fields(path);
        // StartDate is expected to be present but empty in a contact letter.
        foreach (var field in new[] { ("Prefix", "Mr."), ("EntityFullName", "Ben Cole"), ("EntityCompanyName", "Bolt GmbH"), ("EntityJobTitle", "Engineer"),
                     ("EntityStreet1", "Hafenstr. 5"), ("EntityDefaultPhone", "+49 40 5550100"), ("EntityDefaultFax", "+49 40 5550109"),
                     ("EntityDefaultEmail", "ben.cole@bolt.example"), ("MyFullName", "Carl Diaz"), ("MyCompanyName", "Peldebex AG"),
                     ("MyDefaultAddress", "Lindenallee 12, 10115 Berlin, Germany"), ("MyDefaultFax", "+49 30 5550209"), ("CustomerNo", "4711"), ("StartDate", "") })
            Assert.Contains(field, fields);
        // No field may still show the « placeholder text of an unmerged field.
        Assert.DoesNotContain(fields, m => m.Item2.StartsWith("«"));
        // GetFieldName is expected to strip the MERGEFIELD keyword and surrounding spaces from a
        // raw field code.
        Assert.Equal("CustomerNo", MSWordDocument.GetFieldName(" MERGEFIELD CustomerNo "));
        var associate = depot.Wait<AssociateEventArgs>();
        // The depot receives exactly the saved path and files it under the contact's own entity.
        Assert.Equal(new[] { path }, associate.Data);
        Assert.Equal(Ben, associate.EntityItem.Id);
        Assert.Equal(new ServerCluster.Object.Entity(EntityType.Contact, Ben), associate.Folder.Entity);
    }

    [UiFact]
    public void CompanyLetterHoldsItsBillingAndShippingAddressesAndGoesToTheCompanysFolder()
    {
        var server = Ui.Login();
        using var depot = new RecordingModule(Depot);

        string path = new MSWordDocument().Populate(Template(), new CompanyItem(server.Data.Companies.First(m => m.Company.Id == Acme)));

        var fields = Fields(path);
        Assert.Contains(("EntityFullName", "Acme Ltd"), fields);
        Assert.Contains(("EntityBillingAddress", "PO Box 42, M2 2BB Manchester, United Kingdom"), fields);
        Assert.Contains(("EntityShippingAddress", "Unit 7, Dock Road, L3 4CC Liverpool, United Kingdom"), fields);
        Assert.Contains(("EntityDefaultFax", "+44 161 5550309"), fields);
        Assert.Equal(new ServerCluster.Object.Entity(EntityType.Company, Acme), depot.Wait<AssociateEventArgs>().Folder.Entity);
    }

    [UiFact]
    public void ProjectLetterGoesToTheClientCompanyWithTheProjectDatesAndToTheProjectsFolder()
    {
        Ui.Login();
        // Both the project and its client company get a custom field described CustomerNo; the
        // project's value is expected, so project fields win over the company's.
        var project = ProjectDB.Read(Relaunch);
        project.ProjectMetas.Add(new ProjectMeta { Name = "pf_1", Description = "CustomerNo" });
        project.Extension.Extensions["pf_1"] = "R-26";
        var client = CompanyDB.Read(Acme);
        client.CompanyMetas.Add(new CompanyMeta { Name = "cf_1", Description = "CustomerNo" });
        client.Extension.Extensions["cf_1"] = "A-1";
        using var modules = new RecordingModule(Depot, "Main.BusinessPanel.Modules.ctrlBusinessPanel");

        string path = new MSWordDocument().PopulateProject(Template(), new ProjectItem(project));

        var fields = Fields(path);
        Assert.Contains(("EntityCompanyName", "Acme Ltd"), fields);
        Assert.Contains(("StartDate", new DateTime(2026, 9, 1).ToLongDateString()), fields);
        Assert.Contains(("EndDate", new DateTime(2026, 12, 15).ToLongDateString()), fields);
        Assert.Contains(("CustomerNo", "R-26"), fields);
        Assert.Equal(Relaunch, modules.Wait<AssociateEventArgs>().EntityItem.Id);
        // After association the business panel is expected to be asked to select just the project.
        Assert.Equal(Relaunch, Assert.Single(modules.Wait<SelectItemsArgs>().Items).Id);
    }

    [UiFact]
    public void ProjectMemberLetterHoldsTheMembersDataAndGoesToTheProjectsFolder()
    {
        var server = Ui.Login();
        using var depot = new RecordingModule(Depot, "Main.BusinessPanel.Modules.ctrlBusinessPanel");

        string path = new MSWordDocument().PopulateProjectMember(Template(), new ContactItem(Ben), new ProjectItem(ProjectDB.Read(Relaunch)));

        Assert.Contains(("EntityFullName", "Ben Cole"), Fields(path));
        var associate = depot.Wait<AssociateEventArgs>();
        Assert.Equal(Relaunch, associate.EntityItem.Id);
        Assert.Equal(new ServerCluster.Object.Entity(EntityType.Project, Relaunch), associate.Folder.Entity);
    }

    [UiFact]
    public void NoLetterForAProjectWithoutClientAndNoDepotEntryWhenTheSettingSaysSo()
    {
        Ui.Login();
        using var depot = new RecordingModule(Depot);
        // Project 302 has no client company, so no letter is made and an empty path is returned.
        Assert.Equal(string.Empty, new MSWordDocument().PopulateProject(Template(), new ProjectItem(ProjectDB.Read(Id(302)))));

        Global.Global.DoNotSaveDocumentTemplateToDepot = true;
        try
        {
            string path = new MSWordDocument().Populate(Template(), new ContactItem(Ben));
            Assert.Contains(("EntityFullName", "Ben Cole"), Fields(path));
            // Waits 2500 ms and expects no association while the setting is on; the letter itself
            // is still produced.
            Assert.Null(depot.Wait<AssociateEventArgs>(2500));
        }
        finally
        {
            Global.Global.DoNotSaveDocumentTemplateToDepot = false;
        }
    }

    [UiFact]
    public void ALetterWhoseDepotEntryFailsDoesNotStopTheLettersAfterIt()
    {
        Ui.Login();
        // Failures = 1 makes the first delivery to this module fail while it still records the
        // args.
        using (var failing = new RecordingModule(Depot) { Failures = 1 })
        {
            File.Delete(new MSWordDocument().Populate(Template(), new CompanyItem(Acme)));
            Assert.NotNull(failing.Wait<AssociateEventArgs>());
        }
        using var depot = new RecordingModule(Depot);

        // A second letter after the failed delivery must still reach the depot.
        File.Delete(new MSWordDocument().Populate(Template(), new ContactItem(Ben)));

        Assert.Equal(Ben, depot.Wait<AssociateEventArgs>().EntityItem.Id);
    }

    [UiFact]
    public void WithoutADepotLoadedTheContentPanelIsAskedToShowModules()
    {
        Ui.Login();
        // Only the content panel is recorded and no depot module exists, so the request is
        // expected to reach the content panel.
        using var contentPanel = new RecordingModule("Main.ContentPanel");

        File.Delete(new MSWordDocument().Populate(Template(), new CompanyItem(Acme)));

        Assert.Equal(ItemType.Module, contentPanel.Wait<CurrentContentArgs>().ItemType);
    }
}
