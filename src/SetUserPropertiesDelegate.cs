/*
 * Callback shape taking an event name and a map of user properties.
 */
using System.Collections.Generic;

namespace TalreZa
{
    public delegate void SetUserPropertiesDelegate(string eventName, Dictionary<string, object> properties);
}
