/*
 * Contract for types that expose a container control name as a string.
 */
using System;

namespace Clients.Common.ContainerControls.Core
{
    public interface IContainerControlName
    {
        String ContainerControlName { get; }
    }
}
