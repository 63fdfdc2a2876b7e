/*
 * Stand-in for ABP's Volo.Abp.Guids package: a GUID generator with one random implementation.
 */
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Guids;

public interface IGuidGenerator
{
    Guid Create();
}

public class SimpleGuidGenerator : IGuidGenerator, ITransientDependency
{
    public Guid Create() => Guid.NewGuid();
}
