using System;
using System.Diagnostics;
using System.Threading;

namespace Galrono.SingleInstance
{
    /// <summary>
    /// Determines if the current process is the only instance of the application and ensures it is
    /// cleaned up correctly if the program closes normally.
    /// </summary>
    public class SingleInstanceCheck : IDisposable
    {
        // The single instance of this class
        private static SingleInstanceCheck _instance;

        // Local field to hold the mutex object.
        private Mutex _mutex;

        /// <summary>
        /// Checks if another instance of this application is running.
        /// </summary>
        /// <returns>True if another instance of the application is running, false otherwise.</returns>
        public static bool IsAlreadyRunning(string name)
        {
            if (_instance == null)
                _instance = new SingleInstanceCheck();

            return _instance.CheckIfAlreadyRunning(name);
        }

        /// <summary>
        /// Checks if more than one version of MapInfo Pro is running.
        /// </summary>
        /// <returns>True if more than one version of MapInfo Pro is running, false otherwise.</returns>
        public static bool IsMultipleMIProRunning()
        {
            if (_instance == null)
                _instance = new SingleInstanceCheck();

            return _instance.CheckIfMultipleMIProRunning();
        }

        private bool CheckIfMultipleMIProRunning()
        {
            int count = 0;

            // Compare all the running processes to see how many versions of MapInfo Pro are open
            foreach (var process in Process.GetProcesses())
            {
                // Both process names count toward the same total, so one of each already returns
                // true. Lowercasing makes the match case-insensitive.
                if (process.ProcessName.ToLowerInvariant() == "mapinfow")
                    count++;

                if (process.ProcessName.ToLowerInvariant() == "mapinfopro")
                    count++;

                // Stops scanning as soon as a second match is found.
                if (count > 1)
                    return true;
            }

            return false;
        }
           

        /// <summary>
        /// Destroys the single instance of the class.
        /// </summary>
        public static void ShutDown()
        {
           
            if (_instance != null)
            {
                _instance.Dispose();
                // Clearing the field lets a later call create a fresh instance.
                _instance = null;
            }
           
        }

        /// <summary>
        /// Finalizer for object destroyed without explicit call of Dispose.
        /// </summary>
        ~SingleInstanceCheck()
        {
            Dispose(false);   
        }

        /// <summary>
        /// Checks if another instance of the calling application is already running.
        /// </summary>
        /// <returns>Returns true if another instance found.</returns>
        private bool CheckIfAlreadyRunning(string name)
        {
            
            // For example, name "Editor" gives the mutex name "pbGalrono:Editor".
            var mutexName = string.Format("{0}:{1}", "pbGalrono", name);
            bool isFirstInstance;
            // The handle is not owned and is never waited on. Only its existence marks a running
            // copy, so the name stays claimed while this handle is open. isFirstInstance is true
            // only when this call created the named mutex.
            _mutex = new Mutex(false, mutexName, out isFirstInstance);

            return !isFirstInstance;
        }

        /// <summary>
        /// Deterministic Destructor. Releases previously acquired mutex, if this instance acquired one.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);       
            // Supress object destruction by finalizer,
            // as object has been disposed already.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases mutex if previously acquired.
        /// </summary>
        /// <param name="disposing"></param>
        /// <remarks>
        /// Set disposing to true to call method from Dispose, otherwise it will be called from
        /// finalizer.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // On the finalizer path disposing is false, so the managed mutex object is left alone,
            // as it may already have been finalized.
            if (disposing && _mutex != null)
            {
                // Release mutex before destruction.
                _mutex.Dispose();
                // Clearing the field makes a repeated Dispose a no-op.
                _mutex = null;
            }
        }
    }
}
