using System;
using System.Collections.Generic;

namespace LorveVio.Control.ContentRepository
{
    /// <summary>
    /// Keyed map of the repository (the active web clients by content file name)
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
