// Stand-in for the Alrelix SDK, which can't be had here: a map of strings, also serving as the
// access list of user names and policy ids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenviTo
{
    public class StringMap : Dictionary<string, string>, IStringMap, IAccessList
    {
        public string Get(string key)
        {
            return this[key];
        }

        public void Set(string key, string value)
        {
            this[key] = value;
        }

        public Array GetKeys()
        {
            return Keys.ToArray();
        }

        void IAccessList.Add(string userName, string policyId)
        {
            this[userName] = policyId;
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", this.Select(entry => entry.Key + "=" + entry.Value)) + "}";
        }
    }
}
