/*
 * CloneObject: copies the same-named properties of one object onto another (model to row, row to
 * model), as the models do before Add or SaveChanges.
 */
using System.Linq;

namespace IXVILIA.LIB.Library
{
    public static class CloneObject
    {
        public static TDst _copyPropertiesTo<TSrc, TDst>(this TSrc _source, TDst _destination)
        {
            foreach (var _oSrc in _source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var _oDst = _destination.GetType().GetProperties().FirstOrDefault(p => p.Name == _oSrc.Name);
                if (_oDst != null && _oDst.CanWrite && _oDst.PropertyType.IsAssignableFrom(_oSrc.PropertyType))
                    _oDst.SetValue(_destination, _oSrc.GetValue(_source));
            }
            return _destination;
        }
    }
}
