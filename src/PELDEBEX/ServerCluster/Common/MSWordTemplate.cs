using System;
using System.Threading;
using PELDEBEX.Client.Config;

namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// A Word template stored on the server.
/// </summary>
[Serializable]
public class MSWordTemplate
{
    private static readonly MSWordTemplate m_instance = new MSWordTemplate();
    private int m_autoNumber;

    public Guid Id { get; set; }
    public string Name { get; set; }
    public MSWordTemplateType TemplateType { get; set; }
    public bool IsDefault { get; set; }

    /// <summary>The client's own template settings; they number the letters it writes.</summary>
    public static MSWordTemplate InstanceOf() => m_instance;

    /// <summary>The next letter number of this session: 1, 2, ...</summary>
    public int AutoNumberIncrement => Interlocked.Increment(ref m_autoNumber);
}
