/*
 * Extension helpers for collections: copying a Dictionary into a SerializableDictionary, casting a
 * non-generic IList into a typed List, and insert-or-replace on a Dictionary.
 */
using SPACommon;
using SPACommon.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SPAInternal
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Copies entries one at a time through Add, walking source.Keys, so an empty source yields
        /// an empty dictionary.
        /// </summary>
        public static SerializableDictionary<TKey, TValue> ToSerializableDictionary<TKey, TValue>(this Dictionary<TKey, TValue> source)
        {
            SerializableDictionary<TKey, TValue> dictionary = new SerializableDictionary<TKey, TValue>();
            foreach (TKey key in source.Keys)
            {
                dictionary.Add(key, source[key]);
            }
            return dictionary;
        }

        /// <summary>
        /// Hard-casts each element, so an element that is not a T throws InvalidCastException;
        /// capacity is preset to the source count.
        /// </summary>
        public static List<T> ToList<T>(this IList listObjects)
        {
            var result = new List<T>(listObjects.Count);

            foreach (var item in listObjects)
            {
                result.Add((T)item);
            }

            return result;
        }

        /// <summary>
        /// Replaces the value when the key exists and adds it otherwise, so a duplicate key never
        /// throws the way Add would.
        /// </summary>
        public static void Upsert<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue val)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = val;
            }
            else
            {
                dictionary.Add(key, val);
            }
        }
    }
}
