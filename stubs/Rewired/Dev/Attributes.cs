// Stand-in for Rewired: Rewired.Dev attributes that the generated RewiredConsts file puts on its id constants.
using System;

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfoAttribute : Attribute
    {
        public string friendlyName;
    }
}
