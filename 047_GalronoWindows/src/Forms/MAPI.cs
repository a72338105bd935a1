using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Sends mail through Simple MAPI (MAPI32.DLL): the default mail client opens a new message
    /// with the recipients, subject and body filled in.
    /// </summary>
    public class MAPI
    {
        private const int MAPI_TO = 1;
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        private List<string> _recipientsTo = new List<string>();

        public void AddRecipientTo(string email)
        {
            _recipientsTo.Add(email);
        }

        /// <summary>
        /// Returns the MAPI result code: 0 for success, 1 when the user cancelled.
        /// </summary>
        public int SendMailUseDefaultMailClient(string subject, string body)
        {
            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr recipients = Marshal.AllocHGlobal(size * _recipientsTo.Count);
            try
            {
                for (int i = 0; i < _recipientsTo.Count; i++)
                {
                    MapiRecipDesc recipient = new MapiRecipDesc();
                    recipient.recipClass = MAPI_TO;
                    recipient.name = _recipientsTo[i];
                    Marshal.StructureToPtr(recipient, new IntPtr(recipients.ToInt64() + i * size), false);
                }

                MapiMessage message = new MapiMessage();
                message.subject = subject;
                message.noteText = body;
                message.recipCount = _recipientsTo.Count;
                message.recips = recipients;

                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                for (int i = 0; i < _recipientsTo.Count; i++)
                    Marshal.DestroyStructure(new IntPtr(recipients.ToInt64() + i * size), typeof(MapiRecipDesc));
                Marshal.FreeHGlobal(recipients);
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flg, int rsv);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }
    }
}
