/*
 * Reads every administrator setting the server holds, in one call.
 */
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Access.Proxy;

public interface IAdministrationDB
{
    IList<AdministrationSetting> LoadSettings();
}
