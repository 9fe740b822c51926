/*
 * Enumerations naming float widths, integer widths and kinds of JSON-style values.
 */
namespace DalroNix
{
    public enum FloatSize { Double, Single }
    public enum IntegerSize { UInt64, Int64, UInt32, Int32, UInt16, Int16, UInt8, Int8 }
    public enum JObjectKind { Object, Array, String, Number, Boolean, Null }
}
