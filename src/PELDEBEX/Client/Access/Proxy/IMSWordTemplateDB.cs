using System;
using System.Collections.Generic;
using PELDEBEX.Client.Config;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Access.Proxy;

public interface IMSWordTemplateDB
{
    /// <summary>The default template of the type, its file fetched; null when there is none.</summary>
    MSWordTemplateLong ReadDefault(MSWordTemplateType templateType);
    IList<MSWordTemplate> ReadAll(MSWordTemplateType templateType);
    MSWordTemplateLong Read(Guid templateId);
}
