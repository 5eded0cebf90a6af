/*
 * Holds a company's serializable data: ids, the IfSystem flag, name, the date it was added, web
 * and social profile links, and a comment.
 */
using System;

namespace PELDEBEX.ServerCluster.Object;

[Serializable]
public class Company
{
    public Guid Id { get; set; }
    public Guid OwnerId { get; set; }
    public bool IfSystem { get; set; }
    public string CompanyName { get; set; }
    public DateTime DateAdded { get; set; }
    public string Homepage { get; set; }
    public string Facebook { get; set; }
    public string Twitter { get; set; }
    public string LinkedIn { get; set; }
    public string Comment { get; set; }
}
