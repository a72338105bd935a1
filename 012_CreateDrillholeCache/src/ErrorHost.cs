/*
 * Turns a CacheReturnCode that needs the user's attention into a modal task dialog and returns the
 * code the user picks. ShowError chooses one of three private builders based on the incoming code.
 * Each builder sets up command-link buttons, passes the dialog to HostTD and then reads ExitCode.
 * TaskDialogCallback runs while the dialog is open: it maps the clicked button id into ExitCode
 * and writes the checkbox state back to the project. ExitCode is therefore shared state and is
 * read only after HostTD returns.
 */
using System.Windows.Forms;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Desurvey.Validation;
using CreateDrillholeCache.Properties;
using Galrono.Core;
using Galrono.IO;
using Galrono.Windows;
using TaskDialog = Galrono.TaskDialog;

namespace CreateDrillholeCache
{
    #region ErrorHost : Class
    public class ErrorHost
    {
        #region Constants

        /// <summary>
        /// Button ids handed to TaskDialogButton; TaskDialogCallback matches the clicked id against
        /// these, so they must stay distinct.
        /// </summary>
        private const int VALIDATE = 101;
        private const int CANCEL = 102;
        private const int IGNORE = 103;
        private const int REFRESH = 104;

        #endregion
        #region Public Members

        /// <summary>
        /// Written by TaskDialogCallback and returned by the Show methods; it is never reset, so a
        /// dialog closed without a recognised button returns the value last held (SUCCESS, the zero
        /// value, on a new instance).
        /// </summary>
        public CacheReturnCode ExitCode;

        #endregion
        #region Private Members

        private string callBackCommand = string.Empty;
        /// <summary>
        /// Its Validate flag seeds the non-critical dialog's checkbox and is updated and saved when
        /// the user toggles it.
        /// </summary>
        private IMapInfoDrillholeProject _dhp;
        private CacheReturnCode valid;
       

        #endregion
        
        #region Constructors
        public ErrorHost(IMapInfoDrillholeProject dhp)
        {
            _dhp = dhp;
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Validate maps to REQUIRES_VALIDATION and Cancel maps to CANCEL in the callback.
        /// </summary>
        private CacheReturnCode ShowCriticalError(IWin32Window owner)
        {
            TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
            td.UseCommandLinks = true;
            td.WindowTitle = Resources.criticalWindowTitle;
            td.Content = Resources.criticalError;
            td.Buttons = new TaskDialog.TaskDialogButton[]
                {
                    new TaskDialog.TaskDialogButton(VALIDATE, Resources.validateText),
                    new TaskDialog.TaskDialogButton(CANCEL, Resources.cancelText)
                };

            td.MainIcon = TaskDialog.TaskDialogIcon.Error;
            td.Callback = new TaskDialog.TaskDialogCallback(this.TaskDialogCallback);

            this.HostTD(owner, td);

            return ExitCode;

        }

        /// <summary>
        /// Validate maps to REQUIRES_VALIDATION and Ignore maps to IGNORE_ERRORS; only this dialog
        /// carries the verification checkbox.
        /// </summary>
        private CacheReturnCode ShowNonCriticalError(IWin32Window owner)
        {
            TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();                

            td.WindowTitle = Resources.nonCriticalWindowTitle;
            td.Content = Resources.CacheInvalidData;
            td.UseCommandLinks = true;

            td.Buttons = new TaskDialog.TaskDialogButton[]
                {
                    new TaskDialog.TaskDialogButton(VALIDATE, Resources.validateText),
                    new TaskDialog.TaskDialogButton(IGNORE, Resources.IgnoreText)
                };

            td.VerificationFlagChecked = _dhp.Validate;
            td.VerificationText = Resources.VerifyOnUse;

            td.MainIcon = TaskDialog.TaskDialogIcon.Warning;
            td.Callback = new TaskDialog.TaskDialogCallback(this.TaskDialogCallback);

            this.HostTD(owner, td);

            return ExitCode;

        }

        /// <summary>
        /// Refresh maps back to DOES_NOT_EXIST and Cancel maps to CANCEL.
        /// </summary>
        private CacheReturnCode ShowMissingError(IWin32Window owner)
        {
            TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
            td.UseCommandLinks = true;
            td.WindowTitle = Resources.refreshProject;
            td.Content = Resources.refreshRequired;
            td.Buttons = new TaskDialog.TaskDialogButton[]
                {
                    new TaskDialog.TaskDialogButton(REFRESH, Resources.Refresh),
                    new TaskDialog.TaskDialogButton(CANCEL, Resources.cancelText)
                };

            td.MainIcon = TaskDialog.TaskDialogIcon.Error;
            td.Callback = new TaskDialog.TaskDialogCallback(this.TaskDialogCallback);

            this.HostTD(owner, td);

            return ExitCode;
        }

        /// <summary>
        /// Showing the form owned by owner and then hiding it gives a window handle tied to owner
        /// that can parent the dialog without the form itself appearing.
        /// </summary>
        private void HostTD(IWin32Window owner, TaskDialog.TaskDialog td)
        {
            //Create a new form to host the dialog, and disable taskbar. We do this for MapInfo 9. 
            Form hostForm = new Form();
            hostForm.ShowInTaskbar = false;
            hostForm.TopMost = true;

            hostForm.Show(owner);
            hostForm.Hide();

            // The finally block closes the host form whether the dialog returns normally or
            // throws.
            try
            {
                //Show the dialog as child of the form (which is a child of the owner)
                td.Show(hostForm.Handle);
            }
            finally
            {
                //Release the host form.
                hostForm.Close();
            }
        }

        /// <summary>
        /// Ids are compared through their string forms, so id 103 matches IGNORE because both give
        /// "103"; an unknown id leaves ExitCode unchanged.
        /// </summary>
        private bool TaskDialogCallback(TaskDialog.ActiveTaskDialog taskDialog, TaskDialog.TaskDialogNotificationArgs args, object callbackData)
        {
            if (args.Notification == TaskDialog.TaskDialogNotification.ButtonClicked)
            {
                if (IGNORE.ToString() == args.ButtonId.ToString())
                    ExitCode = CacheReturnCode.IGNORE_ERRORS;
                else if (VALIDATE.ToString() == args.ButtonId.ToString())
                    ExitCode = CacheReturnCode.REQUIRES_VALIDATION;
                else if (CANCEL.ToString() == args.ButtonId.ToString())
                    ExitCode = CacheReturnCode.CANCEL;
                else if (REFRESH.ToString() == args.ButtonId.ToString())
                    ExitCode = CacheReturnCode.DOES_NOT_EXIST;

            }

            // The checkbox state is saved to project metadata on every toggle, before the dialog
            // closes.
            if (args.Notification == TaskDialog.TaskDialogNotification.VerificationClicked)
            {
                _dhp.Validate = args.VerificationFlagChecked;                    
                _dhp.SaveMetadata();
            }

            return false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Provides a consistent, user friendly error handler
        /// </summary>
        /// <param name="result">The result to present to user</param>
        /// <param name="owner">The owning window. Specify a null or Nothing value to make the MapInfo main window the owner</param>
        public CacheReturnCode ShowError(CacheReturnCode result, IWin32Window owner)
        {
            //Assume no change on cancel
            CacheReturnCode exitCode = result;

            // Only these three codes open a dialog; any other code, such as SUCCESS or CANCEL, is
            // returned unchanged.
            switch (result)
            {
                case CacheReturnCode.REQUIRES_VALIDATION:
                    exitCode = ShowNonCriticalError(owner);
                    break;

                case CacheReturnCode.CRITICAL:
                    exitCode = ShowCriticalError(owner);
                    break;

                case CacheReturnCode.DOES_NOT_EXIST:
                    exitCode = ShowMissingError(owner);
                    break;
            }

            return exitCode;
        }
        #endregion
    }
    #endregion
}
