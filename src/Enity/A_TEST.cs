/*
 * Empty internal class with no members, visible only inside this assembly.
 */
namespace SlabHandle.Enity
{
   internal class A_TEST
    {
    }
}
