using System;
using System.Xml.Linq;

namespace Galrono.Commands
{
    /// <summary>A command the user can run; errorMessage tells why it could not run.</summary>
    public interface ICommand
    {
        bool CanExecute();
        bool Execute(ref string errorMessage);
    }

    /// <summary>A command found by searching its text and keywords, and kept in the MRU list.</summary>
    public interface ISearchableCommand : ICommand, ICloneable
    {
        string Text { get; }
        string Name { get; }
        string[] KeyWords { get; }
        string Category { get; set; }
        string ToExtendedString();
    }

    /// <summary>Makes the command an Item element of a command definition file stands for.</summary>
    public interface ICommandFactory
    {
        ISearchableCommand CreateCommand(string commandDefinitionPath, XElement command);
    }

    public interface ICommandStore
    {
        int AddCommands(string commandDefinitionPath);
        System.Collections.Generic.IEnumerable<ISearchableCommand> Query(string[] queryWords, int maxExtries);
        System.Collections.Generic.IEnumerable<ISearchableCommand> MostRecentlyUsed();
        bool AddMRUCommand(ISearchableCommand command, bool cloneIfAdding);
    }

    internal static class Util
    {
        public static void AlertUser(string message)
        {
            System.Windows.MessageBox.Show(message, "Command Search");
        }
    }
}
