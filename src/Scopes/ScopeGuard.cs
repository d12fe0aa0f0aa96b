/*
 * Disposable whose constructor ignores its name argument and whose Dispose does nothing.
 */
using System;

namespace Scopes
{
    public class ScopeGuard : System.IDisposable
    {
        public ScopeGuard(System.String name)
        {
        }

        public void Dispose()
        {
        }
    }
}
