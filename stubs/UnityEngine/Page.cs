// Stand-in for the Unity engine: "__Internal" (a web build's page functions) resolves to the native page stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly HashSet<Assembly> resolved = new HashSet<Assembly>();

        [DllImport("__Internal", EntryPoint = "PageCalls")] static extern IntPtr NativePageCalls();
        [DllImport("__Internal", EntryPoint = "PageReset")] static extern void NativePageReset();

        /// <summary>The page functions called since the last Reset, in order.</summary>
        public static string[] PageCalls()
        {
            ResolvePage();
            return Marshal.PtrToStringAnsi(NativePageCalls()).Split(';', StringSplitOptions.RemoveEmptyEntries);
        }

        static void ResolvePage()
        {
            lock (resolved)
            {
                if (resolved.Count == 0) AppDomain.CurrentDomain.AssemblyLoad += (o, e) => ResolvePage();
                // Unlike a Unity web build, __Internal here loads lib__Internal.so from the app
                // folder.
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    if (!asm.IsDynamic && resolved.Add(asm))
                        NativeLibrary.SetDllImportResolver(asm, (name, a, path) =>
                            name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "lib__Internal.so")) : IntPtr.Zero);
            }
        }

        static void ResetPage() { ResolvePage(); NativePageReset(); }
    }
}
