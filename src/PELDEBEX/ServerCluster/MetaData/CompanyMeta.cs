/*
 * A company's custom field definition, which adds no members to EntityMeta.
 */
using System;
using PELDEBEX.Client.Property;

namespace PELDEBEX.ServerCluster.MetaData;

[Serializable]
public class CompanyMeta : EntityMeta
{
}
