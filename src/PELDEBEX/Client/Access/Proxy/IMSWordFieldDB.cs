/*
 * Lets the client fetch the server's whole list of document fields in one call.
 */
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Interface;

namespace PELDEBEX.Client.Access.Proxy;

public interface IMSWordFieldDB
{
    IList<MSWordField> LoadAll();
}
