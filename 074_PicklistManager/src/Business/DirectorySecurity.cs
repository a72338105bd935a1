using System;
using System.IO;

namespace PicklistManager.Business
{
    public static class DirectorySecurity
    {
        /// <summary>
        /// Determines whether the specified directory path can write.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        /// <returns>
        ///     <c>true</c> if the specified directory path can write; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanWrite(string directoryPath)
        {
            bool result = false;

            try
            {
                // The fixed file name is created and deleted again; a file already present with
                // that name is overwritten and then removed.
                string tempFile = directoryPath + @"\xxxPicklistDirWritablexxx.ABCTXT";

                using (FileStream fs = new FileStream(tempFile, FileMode.Create))
                {
                }
                File.Delete(tempFile);

                result = true;
            }
            catch (UnauthorizedAccessException)
            {

            }

            return result;
        }
    }
}
