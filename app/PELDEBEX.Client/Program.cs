/*
 * Starts the client. It loads the language, builds a server stub from its seed file, connects to
 * it and logs in as its first user. Then it registers the modules and runs the main window. Login
 * and module registration must come first because the FrmMain constructor reads both.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Stubs.Maps;
using PELDEBEX.Stubs.Server;

namespace PELDEBEX.Client;

public static class Program
{
    /// <summary>Loads the language, connects to the server, logs in as its first user and shows the main window.</summary>
    [STAThread]
    public static void Main()
    {
        Application.EnableVisualStyles();
        // Global.FrmMain stays null until the form exists, so early errors show with no owner
        // window.
        Application.ThreadException += (sender, e) => PELDEBEXMessageBox.Show(Global.Global.FrmMain, e.Exception.Message, LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        LanguageService.Load("English");
        ServerStub server = ServerStub.FromSeedFile();
        ServerProvider.Connect(server);
        // The login is the first user in the seed data. FrmMain's title reads this id.
        Global.Global.LoginUserId = server.Data.Users[0].Id;
        Global.Global.LoginContactId = server.Data.Users[0].ContactId;
        // Done before FrmMain, whose constructor looks up the Entity module in
        // ModuleInfoCollection.
        BusinessPanelModule.Register();
        MapsModule.Register();
        using var frmMain = new FrmMain();
        Global.Global.FrmMain = frmMain;
        Application.Run(frmMain);
    }
}
