/*
 * Kinds of Word template; letters are the only kind defined.
 */
namespace PELDEBEX.Client.Config;

public enum MSWordTemplateType
{
    Letter
}
