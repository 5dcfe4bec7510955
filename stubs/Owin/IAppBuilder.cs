// Stand-in for the Owin package (Owin.dll, not served): Microsoft.Owin's types name its
// IAppBuilder, so they load only with it beside them. No OWIN pipeline is built here.
using System;
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
        IAppBuilder Use(object middleware, params object[] args);
        object Build(Type returnType);
        IAppBuilder New();
    }
}
