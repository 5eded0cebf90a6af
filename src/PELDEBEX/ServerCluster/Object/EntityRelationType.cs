/*
 * Kinds of link between entities, where None is 0 and the rest run from 1 (Belong) to 10 (Work).
 */
namespace PELDEBEX.ServerCluster.Object;

public enum EntityRelationType
{
    None = 0,
    Belong,
    Client,
    CreatedFor,
    EntityChildIsParent,
    EntityParentIsChild,
    Link,
    Related,
    Relation,
    Sibling,
    Work
}
