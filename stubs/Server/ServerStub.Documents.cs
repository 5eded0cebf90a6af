// Stand-in for the PELDEBEX server: letter templates, their merge fields and the entities' document folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IMSWordTemplateDB, IMSWordFieldDB, IFolderDB
{
    private readonly Dictionary<Entity, FolderShort> m_rootFolders = new Dictionary<Entity, FolderShort>();

    MSWordTemplateLong IMSWordTemplateDB.ReadDefault(MSWordTemplateType templateType) =>
        Fetch(Data.Templates.FirstOrDefault(m => m.Template.TemplateType == templateType && m.Template.IsDefault));

    IList<MSWordTemplate> IMSWordTemplateDB.ReadAll(MSWordTemplateType templateType) =>
        Data.Templates.Where(m => m.Template.TemplateType == templateType).Select(m => m.Template).ToList();

    MSWordTemplateLong IMSWordTemplateDB.Read(Guid templateId) => Fetch(Data.Templates.FirstOrDefault(m => m.Template.Id == templateId));

    IList<MSWordField> IMSWordFieldDB.LoadAll() => Data.MSWordFields.ToList();

    /// <summary>Every entity has one root folder, made when first asked for.</summary>
    FolderShort IFolderDB.FolderRoot(Entity entity)
    {
        lock (m_rootFolders)
        {
            if (!m_rootFolders.TryGetValue(entity, out FolderShort folder))
                m_rootFolders[entity] = folder = new FolderShort { Id = Guid.NewGuid(), Entity = entity };
            return folder;
        }
    }

    /// <summary>The template as the client gets it: the seed names its file, which lies beside the assembly.</summary>
    private static MSWordTemplateLong Fetch(MSWordTemplateLong stored) => stored == null ? null : new MSWordTemplateLong
    {
        Template = stored.Template,
        TempLoc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, stored.TempLoc)
    };
}
