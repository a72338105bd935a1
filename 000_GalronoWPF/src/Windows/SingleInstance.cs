/*
 * Reports whether a copy of the calling program is already running, keyed by the calling
 * assembly's simple name through SingleInstanceCheck.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using Galrono.SingleInstance;

namespace Galrono.WPF.Windows
{
    /// <summary>One running copy per program, named by the assembly that asks.</summary>
    public static class SingleInstance
    {
        /// <summary>
        /// NoInlining keeps this method as a real stack frame, so GetCallingAssembly names the
        /// program that called it rather than a caller further up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlreadyRunning()
        {
            return SingleInstanceCheck.IsAlreadyRunning(Assembly.GetCallingAssembly().GetName().Name);
        }

        /// <summary>With bringToFront, the program's open window in this process is activated.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlreadyRunning(bool bringToFront)
        {
            Assembly program = Assembly.GetCallingAssembly();
            bool running = SingleInstanceCheck.IsAlreadyRunning(program.GetName().Name);
            if (running && bringToFront && Application.Current != null)
            {
                foreach (Window window in Application.Current.Windows)
                {
                    // Only windows whose type comes from the calling assembly are activated; if
                    // several match, each is activated in turn.
                    if (window.GetType().Assembly == program)
                        window.Activate();
                }
            }
            return running;
        }
    }
}
