// Stand-in for StrangeIoC's injector (strange.extensions.injector.impl): fills [Inject] members by type and name, then runs [PostConstruct].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class Injector : IInjector
    {
        private const int MaxDepth = 64;

        [ThreadStatic]
        private static int _depth;

        private readonly InjectionBinder _binder;

        internal Injector(InjectionBinder binder)
        {
            _binder = binder;
        }

        /// <summary>Fills every [Inject] property and field of <paramref name="target"/> from the binder, then calls its [PostConstruct] methods.</summary>
        public object Inject(object target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            InjectionInfo info = InjectionInfo.Get(target.GetType());
            _depth++;
            try
            {
                if (_depth > MaxDepth)
                {
                    throw new InjectionException("Injection nested more than " + MaxDepth + " deep at " +
                        target.GetType().FullName + ": the bindings have a circular dependency.");
                }
                foreach (InjectionPoint point in info.Points)
                {
                    object value = _binder.Resolve(point.Type, point.Name, target, point.Member.Name);
                    point.Set(target, value);
                }
            }
            finally
            {
                _depth--;
            }
            foreach (MethodInfo method in info.PostConstructs)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return target;
        }
    }

    /// <summary>One [Inject] property or field.</summary>
    internal sealed class InjectionPoint
    {
        public MemberInfo Member;
        public Type Type;
        public object Name;

        public void Set(object target, object value)
        {
            var property = Member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            else
            {
                ((FieldInfo)Member).SetValue(target, value);
            }
        }
    }

    /// <summary>What the injector does to a type: its [Inject] members and [PostConstruct] methods, base classes first.</summary>
    internal sealed class InjectionInfo
    {
        private const BindingFlags DeclaredMembers =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConcurrentDictionary<Type, InjectionInfo> Cache = new ConcurrentDictionary<Type, InjectionInfo>();

        public readonly List<InjectionPoint> Points = new List<InjectionPoint>();
        public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();

        public static InjectionInfo Get(Type type)
        {
            return Cache.GetOrAdd(type, t => new InjectionInfo(t));
        }

        /// <summary>
        /// This calls only the parameterless constructor, public or not. StrangeIoC's own injector
        /// can also build a type through a constructor marked [Construct] and fill its parameters
        /// from bindings.
        /// </summary>
        public static object Create(Type type)
        {
            return Activator.CreateInstance(type,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance | BindingFlags.DoNotWrapExceptions,
                null, null, null);
        }

        private InjectionInfo(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            var seenMethods = new HashSet<MethodInfo>();
            foreach (Type level in chain)
            {
                foreach (PropertyInfo property in level.GetProperties(DeclaredMembers))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>(false);
                    if (attribute == null)
                    {
                        continue;
                    }
                    if (property.GetSetMethod(true) == null)
                    {
                        throw new InjectionException("[Inject] property " + type.FullName + "." + property.Name + " has no setter.");
                    }
                    Points.Add(new InjectionPoint { Member = property, Type = property.PropertyType, Name = attribute.name });
                }
                foreach (FieldInfo field in level.GetFields(DeclaredMembers))
                {
                    var attribute = field.GetCustomAttribute<InjectAttribute>(false);
                    if (attribute != null)
                    {
                        Points.Add(new InjectionPoint { Member = field, Type = field.FieldType, Name = attribute.name });
                    }
                }
                foreach (MethodInfo method in level.GetMethods(DeclaredMembers))
                {
                    // An override of a [PostConstruct] method is called once, through the virtual slot.
                    if (Attribute.IsDefined(method, typeof(PostConstructAttribute), true) && seenMethods.Add(method.GetBaseDefinition()))
                    {
                        PostConstructs.Add(method);
                    }
                }
            }
        }
    }
}
