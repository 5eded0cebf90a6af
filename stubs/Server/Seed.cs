// Stand-in for the PELDEBEX server (not the real server): the data it starts from, read from Seed.xml.
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public class Seed
{
    public List<User> Users { get; set; } = new List<User>();
    public List<Permission> Permissions { get; set; } = new List<Permission>();
    public List<ContactLong> Contacts { get; set; } = new List<ContactLong>();
    public List<CompanyLong> Companies { get; set; } = new List<CompanyLong>();
    public List<ProjectLong> Projects { get; set; } = new List<ProjectLong>();
    public List<EntityRelationItem> Relations { get; set; } = new List<EntityRelationItem>();
    public List<CategoryLong> Categories { get; set; } = new List<CategoryLong>();
    public List<AdministrationSetting> Settings { get; set; } = new List<AdministrationSetting>();
    public List<MSWordTemplateLong> Templates { get; set; } = new List<MSWordTemplateLong>();
    public List<MSWordField> MSWordFields { get; set; } = new List<MSWordField>();
    public List<TaskTemplate> TaskTemplates { get; set; } = new List<TaskTemplate>();
    public List<ServerTask> Tasks { get; set; } = new List<ServerTask>();
}
