// Stand-in for SharpSerializer, which no package registry here serves. Written from the calls in
// src/: Serialize writes the object as plain XML through the framework's XmlSerializer, with the
// type's name kept in the file, and Deserialize gives back an object of that type.
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Polenter.Serialization
{
    public sealed class SharpSerializer
    {
        public void Serialize(object data, string filename)
        {
            var content = new XDocument();
            using (var writer = content.CreateWriter())
                new XmlSerializer(data.GetType()).Serialize(writer, data);
            var typeName = data.GetType().FullName + ", " + data.GetType().Assembly.GetName().Name;
            new XElement("SharpSerializer", new XAttribute("type", typeName), content.Root).Save(filename);
        }

        public object Deserialize(string filename)
        {
            var root = XElement.Load(filename);
            var type = Type.GetType((string)root.Attribute("type"), true);
            using (var reader = root.Elements().First().CreateReader())
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
