/*
 * Numbers entity kinds 0 to 7. The remaining names are aliases, so Person and CONTACT equal
 * Contact, Account and COMPANY equal Company, and Projects equals Project.
 */
namespace PELDEBEX.ServerCluster.Object;

public enum EntityType
{
    None = 0,
    Contact = 1,
    Company = 2,
    Project = 3,
    Category = 4,
    MyDesk = 5,
    Task = 6,
    User = 7,
    Person = Contact,
    CONTACT = Contact,
    Account = Company,
    COMPANY = Company,
    Projects = Project
}
