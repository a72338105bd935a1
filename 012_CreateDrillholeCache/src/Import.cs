/*
 * Static helpers that decide whether the drillhole cache database at project.CachePath can and
 * should be rebuilt, rebuild it, and validate its contents. IsImportPossible and IsImportNeeded
 * only open the existing file to test it. ImportDrillholeProject does the writing in one of two
 * ways. It either creates a fresh database and runs a full import, or, for a prevalidated project,
 * reuses the existing database and only standardises and optionally desurveys it. ValidateImport
 * runs validation rules over an open connection and reduces the outcome to one of the codes
 * ErrorHost.ShowError turns into dialogs.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data.Common;
using SQL = Galrono.IO.SqlCompact;
using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.Core;
using CreateDrillholeCache.Properties;

namespace CreateDrillholeCache
{
    internal static class Import
    {
        //Checks to see if access to our cache database is possible
        public static bool IsImportPossible(MapInfoDrillholeProject project)
        {
            // A missing cache file counts as possible, since there is nothing to open. An existing
            // one must open and close with the default read/write connection string, and any
            // exception there gives false.
            string projectPath = project.CachePath;

            if (File.Exists(projectPath) == true)
            {
                string cs = SQL.SqlCompact.DefaultConnectionString(projectPath);

                //Check to see if we have read/write access to this db, if not, return false for total failure
                try
                {
                    using (DbConnection c = SQL.SqlCompact.CreateDbConnection(cs))
                    {
                        c.Open();
                        c.Close();
                    }

                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        //Checks to see if we are in sync with our cache database
        public static bool IsImportNeeded(MapInfoDrillholeProject project)
        {
            // Defaults to true so that a missing cache file always means an import is needed;
            // exceptions from opening an existing file are not caught here.
            bool returnValue = true;

            DbConnection connection = null;

            ImportEngine e = new ImportEngine(project);

            string projectPath = project.CachePath;

            if (File.Exists(projectPath) == true)
            {
                string cs = SQL.SqlCompact.ReadOnlyConnectionString(projectPath);

                using (connection = SQL.SqlCompact.CreateDbConnection(cs))
                {
                    connection.Open();
                    returnValue = e.CheckIfImportedNeeded(connection);
                    connection.Close();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Tests writability by actually creating, writing and deleting a temporary file. A
        /// pre-existing file of that name is deleted first. Any exception, or the file being absent
        /// after the write, gives false.
        /// </summary>
        public static bool CanWriteTo(string DirectoryPath)
        {
            //we do this because if its redirected drive, canwrite fails
            string tempPath = System.IO.Path.Combine(DirectoryPath, "_galrono_tmp.txt");

            try
            {
                //Delete temp file if it exists                
                if (System.IO.File.Exists(tempPath) == true)
                    System.IO.File.Delete(tempPath);

                System.IO.StreamWriter sr = new StreamWriter(tempPath);
                sr.WriteLine("test");
                sr.Close();

                //Delete temp file if it exists
                if (System.IO.File.Exists(tempPath) == true)
                    System.IO.File.Delete(tempPath);
                else
                    return false;
            }
            catch
            {
                return false;
            }

            return true;


        }

        /// <summary>
        /// Rebuilds the cache and returns true on success, putting a message in lastErrorMessage
        /// for most failures. The checks run in this order: the directory must be writable, an
        /// existing cache file must not be read-only, and for a non-prevalidated project the old
        /// cache is deleted before a new one is created.
        /// </summary>
        public static bool ImportDrillholeProject(Galrono.MIConnection mapInfo, bool desurveyOnImport,bool preValidated, MapInfoDrillholeProject project, IProgressCallback progress, ref string lastErrorMessage)
        {
            bool success = false;
            DbConnection con = null;
            
            string projectPath = project.CachePath;

            System.IO.FileInfo projFile = new System.IO.FileInfo(projectPath);
            if (CanWriteTo(projFile.DirectoryName) == false)
            {                
                lastErrorMessage = string.Format(Resources.ProjectDirectoryReadOnly_0, projFile.DirectoryName);
                return false;
            }

            if (File.Exists(projectPath) == true && (File.GetAttributes(projectPath) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
            {
                lastErrorMessage = string.Format(Resources.CacheFileReadOnly_0, projectPath);
                return false;
            }

            // Only a non-prevalidated import discards the existing cache; a prevalidated one keeps
            // it because the code below opens and works on that same file.
            if (File.Exists(projectPath) == true && preValidated == false)
            {
                if (SQL.SqlCompact.DeleteDatabase(projectPath) == false)
                {
                    lastErrorMessage = string.Format(Resources.ErrorDeletingDatabase_0, projectPath);
                    return false;

                }
            }

            try
            {
                ImportEngine e = new ImportEngine(project);

                string cs = SQL.SqlCompact.DefaultConnectionString(projectPath);

                // Exclusive file mode is appended so this connection holds the database file alone
                // for the whole import.
                cs += ";File Mode=Exclusive";

                

                if (preValidated == true)
                {
                    con = SQL.SqlCompact.CreateDbConnection(cs);
                }
                else
                {
                    // If CreateDatabase fails, the method returns false without setting
                    // lastErrorMessage; the finally block still runs but has no connection to
                    // close.
                    if (SQL.SqlCompact.CreateDatabase(cs) == false)
                        return false;
                    else
                    {
                        con = SQL.SqlCompact.CreateDbConnection(cs);
                    }
                }


                if (con != null)
                {
                    con.Open();

                    // These delegates route the engine's bulk table writes and desurvey result
                    // saves to the SqlCompact implementations, and they are set before any engine
                    // work starts.
                    e.BulkImportTableMethod = new Galrono.Drillholes.Desurvey.ImportEngine.BulkImportTableDelegate(Galrono.IO.SqlCompact.SqlCompactDesurvey.BulkImport_SqlCompact);
                    e.SaveAssayDesurveyResultsMethod = new Galrono.Drillholes.Desurvey.ImportEngine.SaveAssayDesurveyResultsDelegate(Galrono.IO.SqlCompact.SqlCompactDesurvey.SaveAssayDesurveyResults_SqlCompact);
                    e.SaveSurveyDesurveyResultsMethod = new Galrono.Drillholes.Desurvey.ImportEngine.SaveSurveyDesurveyResultsDelegate(Galrono.IO.SqlCompact.SqlCompactDesurvey.SaveSurveyDesurveyResults_SqlCompact);

                    if (preValidated == true)
                        {
                            //Desurvey the Tables
                            IProgressCallback desurveyProgressGroup=null;


                            // With desurvey, success comes from DeSurvey. Without it, success is
                            // set true up front and stays true unless Standardise throws into the
                            // catch. The progress group spans 0 to 2 and advances by 1 before
                            // desurveying.
                            if (desurveyOnImport == true)
                            {
                                desurveyProgressGroup = progress.CreateProgressGroup();
                                desurveyProgressGroup.Begin(0, 2);
                            }
                            else
                            {
                                success = true;
                            }
                                     

                            //Standardise
                            
                                e.Standardise(con, progress);

                            if(desurveyOnImport==true)
                            {
                                    desurveyProgressGroup.Increment(1);
                                    success = e.DeSurvey(con, progress);
                                    desurveyProgressGroup.End();
                            }
                        }
                    else
                    {
                        // Import receives the MIConnection, the open connection and the desurvey
                        // flag; on failure the engine's LastError becomes the message.
                        if (!e.Import(mapInfo, con,desurveyOnImport, progress))
                        {
                            lastErrorMessage = e.LastError;
                            success = false;
                        }
                        else
                        {
                            success = true;
                        }
                    }                  
                }
            }
            catch (Exception mae)
            {
                lastErrorMessage = mae.Message;
                success = false;
            }
            finally
            {
                // The connection is closed and disposed whether the import succeeded, failed or
                // threw, which releases the exclusively opened database file.
                if (con != null)
                {
                    con.Close();

                    con.Dispose();

                    con = null;
                    
                }
            }
            
            return success;
        }

        public static CacheReturnCode ValidateImport(IProgressCallback progress, DbConnection connection, IMapInfoDrillholeProject project)
        {
            // Every check is enabled except SurveyDuplicateDepthValues, so duplicate survey depths
            // do not by themselves fail validation.
            ValidationEngine v = new ValidationEngine(connection, project);
            v.CollarDuplicatesNames = true;
            v.CollarInvalidPoints = true;
            v.CollarInvalidChars = true;
            v.CollarValid = true;
            v.SurveyDuplicateDepthValues = false;
            v.SurveyCollarEOHMismatch = true;
            v.AssayCollarEOHMismatch = true;

            v.AssayOverlappingSampleIntervals = true;
             
            v.SurveyAzimuthRange = true;
            v.SurveyDipRange = true;
            CacheReturnCode returnValue = CacheReturnCode.SUCCESS;

            try
            {

                // A false result from Validate maps to REQUIRES_VALIDATION and any exception maps
                // to CRITICAL; SUCCESS is returned only when validation passes without throwing.
                if (v.Validate(progress) == false)
                {
                    returnValue = CacheReturnCode.REQUIRES_VALIDATION;
                }

            }

            catch (Exception)
            {
                returnValue = CacheReturnCode.CRITICAL;
            }

            return returnValue;

        }
    }
}
