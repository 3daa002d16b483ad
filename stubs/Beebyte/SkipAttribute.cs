// Stand-in for the obfuscator's attribute that marks code to leave unrenamed; it does nothing here.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SkipAttribute : Attribute { }
}
