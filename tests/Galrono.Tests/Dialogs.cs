using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Galrono.Tests
{
    /// <summary>Answers the modal windows a job shows while a test drives it.</summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Runs the action, closing each message box as it shows and accepting (OK) each dialog of
        /// the given types; returns the messages.
        /// </summary>
        public static List<string> Answered(Action action, params Type[] accept)
        {
            List<string> texts = new List<string>();
            // Events an earlier test left queued are handled first, so that none reaches the job's own message box.
            Application.DoEvents();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (accept.Contains(open.GetType()))
                        open.DialogResult = DialogResult.OK;
                    else if (open.GetType().DeclaringType == typeof(MessageBox))
                    {
                        texts.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(open));
                        open.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }
    }
}
