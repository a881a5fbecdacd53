// Stand-in for Zenject, which no registry serves: a small working replacement, written from its
// callers here, that binds instances under ids and fills the [Inject] members of a scene's scripts
// before their Awake.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public object Id;
    }

    public class DiContainer
    {
        readonly Dictionary<(Type, object), object> instances = new Dictionary<(Type, object), object>();

        public IdBinder<T> Bind<T>()
        {
            return new IdBinder<T>(this);
        }

        internal void Add(Type type, object id, object instance)
        {
            // A second binding of the same type and id silently replaces the first here, whereas
            // Zenject keeps both and throws when one is asked for.
            instances[(type, id)] = instance;
        }

        object Resolve(Type type, object id)
        {
            if (instances.TryGetValue((type, id), out object instance))
            {
                return instance;
            }
            // Zenject throws its own ZenjectException for an unresolved member.
            throw new InvalidOperationException("Unable to resolve " + type.Name + " with ID " + id);
        }

        internal void Inject(object target)
        {
            // Only [Inject] fields and properties are filled here; Zenject also calls [Inject]
            // methods.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var inject = member.GetCustomAttribute<InjectAttribute>();
                    if (inject != null && member is FieldInfo field)
                    {
                        field.SetValue(target, Resolve(field.FieldType, inject.Id));
                    }
                    else if (inject != null && member is PropertyInfo property)
                    {
                        property.SetValue(target, Resolve(property.PropertyType, inject.Id));
                    }
                }
            }
        }
    }

    public class IdBinder<T>
    {
        readonly DiContainer container;
        object id;

        internal IdBinder(DiContainer container)
        {
            this.container = container;
        }

        public IdBinder<T> WithId(object identifier)
        {
            id = identifier;
            return this;
        }

        public void FromInstance(T instance)
        {
            container.Add(typeof(T), id, instance);
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    /// <summary>
    /// Woken before the scene's other scripts: runs its installers, then injects every script.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        void Awake()
        {
            var container = new DiContainer();
            foreach (MonoInstaller installer in Installers)
            {
                installer.Install(container);
            }
            foreach (MonoBehaviour script in FindObjectsOfType<MonoBehaviour>())
            {
                container.Inject(script);
            }
        }
    }
}
