/*
 * Internal LitJson types: writer context states, typed and object-based exporter and importer
 * delegates, a wrapper factory, and reflection metadata for members.
 */
using System;
using System.Reflection;


namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value,
    }

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    internal delegate object ImporterFunc(object input);

    public delegate IJsonWrapper WrapperFactory();

    /// <summary>
    /// Info, IsField and Type together describe one member found by reflection.
    /// </summary>
    internal struct PropertyMetadata
	{
		public System.Reflection.MemberInfo Info;
		public bool IsField;
		public System.Type Type;
	}
}
