/*
 * Static helpers that read and write config values on JSON streams. The keyed readers take a value
 * by tag, which ClientConfigManager uses with "value". The unkeyed readers take a value from the
 * current node, so they can parse elements of a list. DeserializeSimpleList and
 * SerializeSimpleList pair on the "value" list and take a per-element reader or writer.
 */
using System;
using System.Collections.Generic;
using Toolbox.Network.Packets;

namespace Mech.Config
{
    public class ConfigHelper
    {
        public ConfigHelper()
        {
        }

        #region Keyed primitive deserializers
        /// <summary>
        /// Keyed reader: returns the content stored under the tag in the current object.
        /// </summary>
        public static string DeserializeString(string tag, JSONInStream input)
        {
            string result;
            input.Content(tag, out result);
            return result;
        }

        public static int DeserializeInt(string tag, JSONInStream input)
        {
            int result;
            input.Content(tag, out result);
            return result;
        }

	    public static float DeserializeFloat(string tag, JSONInStream input)
	    {
		    float result;
		    input.Content(tag, out result);
		    return result;
	    }
        #endregion Keyed primitive deserializers

        #region Unkeyed primitive deserializers
        /// <summary>
        /// Unkeyed reader for list elements, where the element stream itself holds the value.
        /// </summary>
        public static string DeserializeString(JSONInStream input)
        {
            string result;
            input.Content(out result);
            return result;
        }

        public static int DeserializeInt(JSONInStream input)
        {
            int result;
            input.Content(out result);
            return result;
        }

        #endregion Unkeyed primitive deserializers

        /// <summary>
        /// Items are added in the order the stream enumerates them; an empty "value" list yields an
        /// empty, non-null list.
        /// </summary>
        public static List<T> DeserializeSimpleList<T>(JSONInStream input, Func<JSONInStream, T> parser)
        {
            List<T> result = new List<T>();
            input.List("value", (int index, JSONInStream elementStream) =>
            {
                result.Add(parser(elementStream));
            });
            return result;
        }

        public static void SerializeString(string tag, object value, JSONOutStream output)
        {
            output.Content(tag, value.ToString());
        }

        /// <summary>
        /// The value must be a boxed int; it is unboxed and then written as a float.
        /// </summary>
        public static void SerializeInt(string tag, object value, JSONOutStream output)
        {
            output.Content(tag, (float)(int)value);
        }

        /// <summary>
        /// Unkeyed writers target node 0, the list-element counterpart of the unkeyed readers.
        /// </summary>
        public static void SerializeString(object value, JSONOutStream output)
        {
            output.Content(0, value.ToString());
        }
        
        public static void SerializeInt(object value, JSONOutStream output)
        {
            output.Content(0, (float)(int)value);
        }

        public static void SerializeSimpleList(object value, JSONOutStream output, Action<object, JSONOutStream> serializer) 
        {
            // The value must be a List<object> for this cast to succeed.
            List<object> list = (List<object>)value;
            
            // The tag here is "value", the same one DeserializeSimpleList reads.
            output.List("value");
            foreach (var element in list)
            {
                serializer(element, output);
            }
        }
    }
}
