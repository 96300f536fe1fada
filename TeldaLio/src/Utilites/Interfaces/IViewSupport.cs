/*
 * Exposes a view Type through a single read-only property.
 */
using System;

namespace TeldaLio.Utilites.Interfaces
{
    interface IViewSupport
    {
        Type ViewType { get; }
    }
}
