/*
 * Declares an internal Program class whose body is empty.
 */
namespace Galrono.UsageModel
{
    internal class Program
    {
    }
}
