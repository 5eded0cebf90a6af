/*
 * Bundles a project for transfer with its owner, members, status and priority properties,
 * extension data and custom field definitions. XmlSerializer cannot write dictionaries, so
 * Properties is ignored and PropertyList carries the same values as an array under "Properties".
 */
using PELDEBEX.Client.Framework.Container;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Extension;
using PELDEBEX.ServerCluster.MetaData;
using ObjectEntity = PELDEBEX.ServerCluster.Object.Entity;

namespace PELDEBEX.ServerCluster.Client;

[Serializable]
public class ProjectLong
{
    public Project Project { get; set; } = new Project();
    public ObjectEntity OwnerEntity { get; set; }
    public ObjectEntity[] MemberEntities { get; set; } = Array.Empty<ObjectEntity>();

    /// <summary>The statuses and priorities the project can take, by id.</summary>
    [XmlIgnore]
    public IDictionary<Guid, ProjectProperty> Properties { get; set; } = new Dictionary<Guid, ProjectProperty>();

    /// <summary><see cref="Properties"/> as a list, for XML.</summary>
    [XmlArray("Properties")]
    public ProjectProperty[] PropertyList
    {
        get => Properties.Values.ToArray();
        // Rebuilds the dictionary keyed by Id. Duplicate ids throw ArgumentException, and a null
        // array throws ArgumentNullException. The getter returns a new array on each read.
        set => Properties = value.ToDictionary(m => m.Id);
    }

    public ExtensionData Extension { get; set; } = new ExtensionData();
    public List<ProjectMeta> ProjectMetas { get; set; } = new List<ProjectMeta>();
}
