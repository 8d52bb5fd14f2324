// Stand-in for UnityEngine.Scripting: PreserveAttribute (keeps code from being stripped; nothing
// is stripped here).
using System;

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}
