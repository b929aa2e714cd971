// Stand-in for StrangeIoC's injection attributes: [Inject], [Inject(name)] and [PostConstruct], in the global namespace as the game uses them.
using System;

/// <summary>Marks a property or field to be filled by the injector, by its type and an optional name.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object name)
    {
        this.name = name;
    }

    public object name { get; set; }
}

/// <summary>Marks a method that the injector calls once the object's [Inject] members are filled.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}
