// Stand-in for the PELDEBEX server (not the real server): keeps its tables in memory, loaded
// from Seed.xml, and does the work the client asks of it. The client reaches it through ServerProvider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IClientImpl
{
    private readonly HashSet<Guid> m_doneMerges = new HashSet<Guid>();

    public ServerStub(Seed seed)
    {
        Data = seed;
    }

    public Seed Data { get; }

    public IContactDB ContactDB => this;
    public ICompanyDB CompanyDB => this;
    public IUserDB UserDB => this;
    public IPermissionDB PermissionDB => this;
    public IProjectDB ProjectDB => this;
    public IEntityRelationDB EntityRelationDB => this;
    public ICategoryDB CategoryDB => this;
    public IAdministrationDB AdministrationDB => this;
    public IMSWordTemplateDB MSWordTemplateDB => this;
    public IMSWordFieldDB MSWordFieldDB => this;
    public IFolderDB FolderDB => this;
    public IPhoneNumberDB PhoneNumberDB => this;
    public ITaskTemplateListBuildDB TaskTemplateListBuildDB => this;

    /// <summary>Loads Seed.xml from beside the assembly.</summary>
    public static ServerStub FromSeedFile(string path = null)
    {
        path ??= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seed.xml");
        using (var stream = File.OpenRead(path))
            return new ServerStub((Seed)new XmlSerializer(typeof(Seed)).Deserialize(stream));
    }

    /// <summary>Moves every relation of the merged entities onto the kept one and deletes them.</summary>
    private Guid Merge(EntityType entityType, Guid mergeToId, IList<Guid> mergeIds, Action<Guid> delete)
    {
        lock (Data)
        {
            foreach (Guid mergeId in mergeIds.Where(m => m != mergeToId))
            {
                foreach (EntityRelationItem relation in Data.Relations)
                {
                    if (relation.LeftType == entityType && relation.LeftId == mergeId) relation.LeftId = mergeToId;
                    if (relation.RightType == entityType && relation.RightId == mergeId) relation.RightId = mergeToId;
                }
                delete(mergeId);
            }
            List<EntityRelationItem> distinct = Data.Relations.Distinct().Where(m => !(m.LeftType == m.RightType && m.LeftId == m.RightId)).ToList();
            Data.Relations.Clear();
            Data.Relations.AddRange(distinct);
            Guid result = Guid.NewGuid();
            m_doneMerges.Add(result);
            return result;
        }
    }
}
