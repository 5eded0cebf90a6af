using System;

namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// A Word template with the place its file was fetched to.
/// </summary>
[Serializable]
public class MSWordTemplateLong
{
    public MSWordTemplate Template { get; set; } = new MSWordTemplate();

    /// <summary>The local path of the template's .docx file.</summary>
    public string TempLoc { get; set; }
}
