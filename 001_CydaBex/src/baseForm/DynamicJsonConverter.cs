/*
 * Lets JavaScriptSerializer turn JSON objects into dynamic objects. Once registered, any object
 * deserialized with target type object becomes a DynamicJsonObject, whose members are looked up in
 * the parsed dictionary. Nested objects and arrays are converted when each member is read.
 * Serialization is not supported and throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Linq;

namespace CydaBex.baseForm
{

    /// <summary>
    /// 动态类Json的转换器
    /// </summary>
    public class DynamicJsonConverter : JavaScriptConverter
    {

        public override object Deserialize(IDictionary<string, object> dictionary,
                                           Type type,
                                           JavaScriptSerializer serializer)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            // Only the object target type is converted. Every other type gets null.
            if (type == typeof(object))
            {
                return new DynamicJsonObject(dictionary);
            }

            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get { return new ReadOnlyCollection<Type>(new List<Type>(new[] { typeof(object) })); }
        }
    }

    public class DynamicJsonObject : DynamicObject
    {
        private IDictionary<string, object> Dictionary { get; set; }

        public DynamicJsonObject(IDictionary<string, object> dictionary)
        {
            Dictionary = dictionary;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (!Dictionary.TryGetValue(binder.Name, out result))
                return false;

            // A nested JSON object is wrapped again, so a chain like data.a.b works at any depth.
            if (result is IDictionary<string, object>)
                result = new DynamicJsonObject(result as IDictionary<string, object>);
            else if (result is ArrayList && (result as ArrayList) is IDictionary<string, object>)
                result = new List<DynamicJsonObject>((result as ArrayList).ToArray().Select(x => new DynamicJsonObject(x as IDictionary<string, object>)));
            else if (result is ArrayList)
                result = new List<object>((result as ArrayList).ToArray());


            // TryGetValue has already succeeded at this point, so the result is true. A missing
            // member returns false above, which makes a dynamic access throw a
            // RuntimeBinderException.
            return Dictionary.ContainsKey(binder.Name);
        }
    }


}
