/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace IXVILIA.LIB.Library
{
    public class GlobalVariable
    {        
        public GlobalVariable()
        { }
    }
}
