/*
 * A contract that exposes one RefreshNavBarButtons event of the plain EventHandler type.
 */
using System;

namespace EvteVan
{
    public interface IRedo
    {
        event EventHandler RefreshNavBarButtons;
    }
}
