/*
 * Declares a memberless class that is internal, so it is visible only inside its assembly.
 */
namespace IXVILIA.LIB.Model
{
    class ServiceContract
    {
    }
}
