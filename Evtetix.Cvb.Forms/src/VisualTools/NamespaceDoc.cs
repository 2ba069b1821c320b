/*
 * An internal class holding nothing but an empty parameterless constructor.
 */
namespace Evtetix.Cvb.Forms.VisualTools
{
  internal class NamespaceDoc
  {
    public NamespaceDoc()
    {
    }
  }
}
