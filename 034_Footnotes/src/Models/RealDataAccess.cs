/*
 * Declares an internal model-layer class that currently has no members.
 */
namespace Footnotes.Models
{
    internal class RealDataAccess
    {
    }
}
