// Small working replacement for the obfuscator's attributes, written from their callers: markers that do nothing.
namespace Beebyte.Obfuscator
{
    public class SkipAttribute : System.Attribute { }
    public class SkipRenameAttribute : System.Attribute { }
}
