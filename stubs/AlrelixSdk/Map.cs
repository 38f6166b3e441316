// Stand-in for the Alrelix SDK, which can't be had here: a map from doc id to change items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenviTo
{
    public class Map : Dictionary<string, object>, IMap
    {
        public object Get(string key)
        {
            return this[key];
        }

        public void Set(string key, object value)
        {
            this[key] = value;
        }

        public Array GetKeys()
        {
            return Keys.ToArray();
        }
    }
}
