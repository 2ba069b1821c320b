/*
 * Holds the namespace for the asynchronous stream handling components.
 */
namespace Evtetix.Cvb.Forms.Components
{
    class NamespaceDoc
    {
    }
}
