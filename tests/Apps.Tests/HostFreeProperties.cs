using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Apps.Tests
{
    /// <summary>
    /// DomainObject's validation (DataAnnotations) describes every property of a view model. 013's and
    /// 008's view models also hold the engine control and the window (WinForms/WPF types, which do not
    /// load here), so the tests describe their types without the properties whose types fail to load.
    /// </summary>
    static class HostFreeProperties
    {
        public static void For(Type type)
        {
            TypeDescriptor.AddProvider(new Provider(type), type);
        }

        class Provider : TypeDescriptionProvider
        {
            readonly Descriptor descriptor;

            public Provider(Type type)
            {
                descriptor = new Descriptor(type);
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return descriptor;
            }
        }

        class Descriptor : CustomTypeDescriptor
        {
            readonly PropertyDescriptorCollection properties;

            public Descriptor(Type type)
            {
                properties = new PropertyDescriptorCollection(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(Loads)
                    .Select(p => TypeDescriptor.CreateProperty(type, p.Name, p.PropertyType))
                    .ToArray());
            }

            static bool Loads(PropertyInfo property)
            {
                try
                {
                    return property.PropertyType != null && property.GetIndexParameters().Length == 0;
                }
                catch (System.IO.FileNotFoundException)
                {
                    return false;
                }
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return properties;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return properties;
            }
        }
    }
}
