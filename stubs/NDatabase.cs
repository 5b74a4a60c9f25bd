// Stand-in for the NDatabase object database, which no package registry here serves. Written from
// the calls in src/: one database file, opened and disposed per call, objects kept field by field
// (private fields included, delegates left out) as JSON through Newtonsoft.Json, references between
// stored objects kept as references, and the query members that DatabaseCtrl uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NDatabase.Api.Query;
using NDatabase.Odb;

namespace NDatabase
{
    public static class OdbFactory
    {
        public static IOdb Open(string fileName)
        {
            return new FileOdb(fileName);
        }
    }

    /// <summary>
    /// One open database. Each record is built once, so within a session a stored object is always
    /// the same instance. Only Store and Delete change the records; the file is written on Dispose
    /// when they did.
    /// </summary>
    sealed class FileOdb : IOdb
    {
        const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly string _fileName;
        readonly SortedDictionary<long, JObject> _records = new SortedDictionary<long, JObject>();
        readonly SortedDictionary<long, object> _objects = new SortedDictionary<long, object>();
        long _lastOid;
        bool _changed;

        public FileOdb(string fileName)
        {
            _fileName = fileName;
            if (!File.Exists(fileName))
                return;

            foreach (var record in JObject.Parse(File.ReadAllText(fileName)).Properties())
            {
                long oid = long.Parse(record.Name);
                _records[oid] = (JObject)record.Value;
                _objects[oid] = FormatterServices.GetUninitializedObject(Type.GetType((string)record.Value["$type"], true));
                _lastOid = Math.Max(_lastOid, oid);
            }
            foreach (var oid in _records.Keys)
            {
                foreach (var field in Fields(_objects[oid].GetType()))
                {
                    JToken token;
                    if (_records[oid].TryGetValue(field.Name, out token))
                        field.SetValue(_objects[oid], FromToken(token, field.FieldType));
                }
            }
        }

        public IQuery Query<T>() where T : class
        {
            return new Query(_objects.Values.OfType<T>().Cast<object>().ToList());
        }

        public IQueryable<T> AsQueryable<T>() where T : class
        {
            return _objects.Values.OfType<T>().ToList().AsQueryable();
        }

        public void Store<T>(T plainObject) where T : class
        {
            Write(plainObject);
            _changed = true;
        }

        public void Delete<T>(T plainObject) where T : class
        {
            long oid = OidOf(plainObject);
            _changed |= _records.Remove(oid) & _objects.Remove(oid);
        }

        public void Dispose()
        {
            if (_changed)
                File.WriteAllText(_fileName, new JObject(_records.Select(r => new JProperty(r.Key.ToString(), r.Value))).ToString(Formatting.Indented));
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(AllFields).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    yield return field;
        }

        long OidOf(object obj)
        {
            return _objects.FirstOrDefault(o => ReferenceEquals(o.Value, obj)).Key;
        }

        /// <summary>
        /// Writes the object's record; an object not stored yet gets a new OID first, so objects it
        /// reaches that are not stored yet are stored with it.
        /// </summary>
        long Write(object obj)
        {
            long oid = OidOf(obj);
            if (oid == 0)
                _objects[oid = ++_lastOid] = obj;
            var record = new JObject(new JProperty("$type", obj.GetType().FullName + ", " + obj.GetType().Assembly.GetName().Name));
            foreach (var field in Fields(obj.GetType()))
                record[field.Name] = ToToken(field.GetValue(obj));
            _records[oid] = record;
            return oid;
        }

        JToken ToToken(object value)
        {
            if (value == null)
                return JValue.CreateNull();
            if (value is string || value.GetType().IsValueType)
                return JToken.FromObject(value);
            if (value is IList)
                return new JArray(((IList)value).Cast<object>().Select(ToToken));
            long oid = OidOf(value);
            return new JObject(new JProperty("$oid", oid != 0 ? oid : Write(value)));
        }

        /// <summary>
        /// A reference to a deleted object reads back as null, and is left out of a list.
        /// </summary>
        object FromToken(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null)
                return null;
            if (token is JArray)
            {
                var list = (IList)Activator.CreateInstance(type);
                Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                foreach (var item in token.Select(t => FromToken(t, itemType)).Where(item => item != null))
                    list.Add(item);
                return list;
            }
            if (token is JObject)
            {
                object target;
                return _objects.TryGetValue((long)token["$oid"], out target) ? target : null;
            }
            return token.ToObject(type);
        }
    }
}

namespace NDatabase.Odb
{
    public interface IOdb : IDisposable
    {
        IQuery Query<T>() where T : class;
        IQueryable<T> AsQueryable<T>() where T : class;
        void Store<T>(T plainObject) where T : class;
        void Delete<T>(T plainObject) where T : class;
    }
}

namespace NDatabase.Api.Query
{
    public interface IQuery
    {
        /// <summary>Names a field of the queried objects, private ones included.</summary>
        IQuery Descend(string attributeName);
        IConstraint Constrain(object value);
        IList<T> Execute<T>() where T : class;
    }

    public interface IConstraint
    {
        IConstraint Equal();
        /// <summary>SQL-like pattern on text: % stands for any run of characters.</summary>
        IConstraint Like();
        /// <summary>The collection field holds this very object.</summary>
        IConstraint Contains();
    }

    /// <summary>
    /// A query over the objects of one type; every constraint put on it must hold.
    /// </summary>
    sealed class Query : IQuery
    {
        readonly List<object> _candidates;
        readonly List<Constraint> _constraints;
        readonly string _field;

        public Query(List<object> candidates) : this(candidates, new List<Constraint>(), null)
        {
        }

        Query(List<object> candidates, List<Constraint> constraints, string field)
        {
            _candidates = candidates;
            _constraints = constraints;
            _field = field;
        }

        public IQuery Descend(string attributeName)
        {
            return new Query(_candidates, _constraints, attributeName);
        }

        public IConstraint Constrain(object value)
        {
            var constraint = new Constraint(_field, value);
            _constraints.Add(constraint);
            return constraint;
        }

        public IList<T> Execute<T>() where T : class
        {
            return _candidates.Where(o => _constraints.All(c => c.Holds(o))).Cast<T>().ToList();
        }
    }

    sealed class Constraint : IConstraint
    {
        readonly string _field;
        readonly object _value;
        Func<object, bool> _test;

        public Constraint(string field, object value)
        {
            _field = field;
            _value = value;
            Equal();
        }

        public IConstraint Equal()
        {
            _test = v => Equals(v, _value);
            return this;
        }

        public IConstraint Like()
        {
            var pattern = new Regex("^" + Regex.Escape((string)_value).Replace("%", ".*") + "$", RegexOptions.Singleline);
            _test = v => v is string && pattern.IsMatch((string)v);
            return this;
        }

        public IConstraint Contains()
        {
            _test = v => v is IEnumerable && ((IEnumerable)v).Cast<object>().Any(item => ReferenceEquals(item, _value));
            return this;
        }

        public bool Holds(object candidate)
        {
            FieldInfo field = FileOdb.Fields(candidate.GetType()).FirstOrDefault(f => f.Name == _field);
            return field != null && _test(field.GetValue(candidate));
        }
    }
}
