/*
 * Names the two kinds of project property: status and priority.
 */
namespace PELDEBEX.ServerCluster.Entity;

public enum ProjectPropertyType
{
    Status,
    Priority
}
