using IXVILIA.LIB.App;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.SignerLib;

namespace IXVILIA.LIB.Model
{
}
