using System;

namespace PELDEBEX.ServerCluster.Category;

/// <summary>
/// A category; the categories form a tree under one root ("All categories").
/// </summary>
[Serializable]
public class Category
{
    public Guid Id { get; set; }
    public Guid OwnerId { get; set; }

    /// <summary>The parent category; empty for the root.</summary>
    public Guid ParentId { get; set; }

    public string Name { get; set; }
}
