/*
 * Stand-in for the parts of ABP's Volo.Abp.Data package that the general ledger uses: the
 * connection string name attribute and a data filter whose state is kept per async flow, so
 * that Disable<T>() holds until its handle is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Data;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
public class ConnectionStringNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

public interface IDataFilter
{
    bool IsEnabled<TFilter>() where TFilter : class;

    IDisposable Disable<TFilter>() where TFilter : class;
}

public class DataFilter : IDataFilter, ISingletonDependency
{
    private readonly ConcurrentDictionary<Type, AsyncLocal<bool?>> _states = new();

    public bool IsEnabled<TFilter>() where TFilter : class => State<TFilter>().Value ?? true;

    public IDisposable Disable<TFilter>() where TFilter : class
    {
        var state = State<TFilter>();
        var previous = state.Value;
        state.Value = false;
        return new DisposeAction(() => state.Value = previous);
    }

    private AsyncLocal<bool?> State<TFilter>() => _states.GetOrAdd(typeof(TFilter), _ => new AsyncLocal<bool?>());
}
