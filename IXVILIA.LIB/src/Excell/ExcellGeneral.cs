/*
 * ExcellGeneral: common base of the export row classes (vLogs.info, Export/*).
 */
namespace IXVILIA.LIB.Excell
{
    public class ExcellGeneral
    {
    }
}
