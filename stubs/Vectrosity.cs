// Stand-in for Vectrosity, a line-drawing library: src/ only names its namespace (`using Vectrosity;`)
// and uses none of its types. A namespace exists for `using` only when it holds a type, hence the one
// internal placeholder.
namespace Vectrosity
{
    internal static class Placeholder
    {
    }
}
