namespace PELDEBEX.Client.Access.Proxy;

public interface IProjectDB
{
}
