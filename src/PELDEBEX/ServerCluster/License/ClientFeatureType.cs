/*
 * Lists the client features named under the licence namespace: customizing functions and Word
 * templates.
 */
namespace PELDEBEX.ServerCluster.License;

public enum ClientFeatureType
{
    CustomizeFunction,
    WordTemplate
}
