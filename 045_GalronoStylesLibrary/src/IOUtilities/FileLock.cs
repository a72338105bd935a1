/*
 * Marks a file as in use with a sibling lock file that has the same path but a ".lock" extension.
 * CheckOut creates the lock only when it is absent and writes the current Windows user into it.
 * CheckIn deletes it only if this instance created it, and TimedDeleteLockFile removes a lock by
 * path with retries.
 */
using System;
using System.IO;
using System.Threading;
using System.Security.Principal;


namespace Galrono.StylesLibrary.IOUtilities
{
    public class FileLock
    {
        private static string LOCK_FILE_EXTENSION = ".lock";

        public FileLock(string filePath)
        {
            FilePath = GetFileLockPath(filePath);
            IsCheckedOut = false;
        }

        public string FilePath { get; internal set; }
        public bool IsCheckedOut { get; private set; }
        public bool LockExist { get { return File.Exists(FilePath); } }

        /// <summary>
        /// Returns false, with IsCheckedOut false, when a lock already exists or creating it fails;
        /// the failure is swallowed.
        /// </summary>
        public bool CheckOut()
        {
            bool returnValue = false;
            IsCheckedOut = false;

            if (!LockExist)
            {
                try
                {
                    using (StreamWriter sw = File.CreateText(FilePath))
                    {
                        sw.Write(string.Format("Checked out by user: {0}  ", WindowsIdentity.GetCurrent().Name));
                        returnValue = true;
                        IsCheckedOut = true;
                    }
                }
                catch
                {
                    // Ignore at this point - to ensure the lock file doesn't interfere with any working export operation.
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Deletes nothing unless the lock file exists and this instance holds the checkout; errors
        /// from the delete propagate.
        /// </summary>
        public bool CheckIn()
        {
            bool returnValue = false;
            if (LockExist && IsCheckedOut)
            {
                try
                {
                    File.Delete(FilePath);
                    returnValue = true;
                    IsCheckedOut = false;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Makes up to five attempts, each after a 500 ms wait, so at most about 2.5 s; it stops at
        /// the first success, and a failed fifth attempt is silently ignored.
        /// </summary>
        public static void TimedDeleteLockFile(string lockFilePath)
        {
            if (!File.Exists(lockFilePath))
                return;
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    Thread.Sleep(500);
                    File.Delete(lockFilePath);
                }
                catch
                {
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Path.ChangeExtension replaces the existing extension, so "p_roads.xml" becomes
        /// "p_roads.lock".
        /// </summary>
        public static string GetFileLockPath(string filePath)
        {
            string returnValue = string.Empty;
            try
            {
                returnValue = Path.ChangeExtension(filePath, LOCK_FILE_EXTENSION);
            }
            catch (ArgumentException e)
            {
                throw e;
            }
            return returnValue;
        }

    }
}
