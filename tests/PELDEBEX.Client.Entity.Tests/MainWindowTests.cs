/*
 * Opens the main window on a project and drives it through its context menu and drag-and-drop,
 * then checks the server stub's data. ShowProject shows FrmMain, asks the shell to display the
 * project panel and selects the given project in the top panel. Each test disposes the window
 * through using.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class MainWindowTests
{
    private static Guid Id(int id) => new Guid($"00000000-0000-0000-0000-{id:D12}");

    private static FrmMain ShowProject(int projectId)
    {
        var frmMain = new FrmMain();
        frmMain.Show();
        // The project panel is displayed before any item is selected in it.
        Framework.Actions.PerformAction(Target.Shell, ActionList.DisplayPanel, null, new ShowNavBarItemArgs(NavBarItemType.Project));
        frmMain.TopPanel.SelectItems(EntityType.Project, new List<IEntityItem> { new ProjectItem(Id(projectId)) });
        return frmMain;
    }

    [UiFact]
    public void PercentCompleteFromTheProjectsMenuIsSavedOnTheServer()
    {
        var server = Ui.Login();
        using FrmMain frmMain = ShowProject(301);
        using (new Ui().Then<FrmEditPercent>(f =>
               {
                   ((SpinEdit)f.Controls.Find("SpinPercent", true).Single()).EditValue = 75m;
                   Ui.Click(f, "BtnOK");
               }))
            frmMain.TopPanel.ContextMenuStrip.Items["Main.Menu.ProjectPercent"].PerformClick();

        // The 75 entered in the dialog is expected back on the server as a float.
        Assert.Equal(75f, server.Data.Projects.Single(m => m.Project.Id == Id(301)).Project.PercentComplete);
    }

    [UiFact]
    public void DroppingAParticipantOntoAnotherProjectMovesItThere()
    {
        var server = Ui.Login();
        using FrmMain frmMain = ShowProject(301);
        frmMain.BottomPanel.SelectItems(EntityType.Contact, new List<IEntityItem> { new ContactItem(Id(101)) });
        using (new Ui().Answer(DialogResult.Yes))
            frmMain.Drop(frmMain.BottomPanel, frmMain.TopPanel, new ProjectItem(Access.Cache.Shared.ProjectDB.Read(Id(302))));

        Assert.Contains(server.Data.Relations, m => m.LeftId == Id(302) && m.RightId == Id(101) && m.RelationType == EntityRelationType.Relation);
        Assert.DoesNotContain(server.Data.Relations, m => m.LeftId == Id(301) && m.RightId == Id(101) && m.RelationType == EntityRelationType.Relation);
    }
}
