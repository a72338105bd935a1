using System.Xml.Linq;

namespace Galrono.Commands
{
    /// <summary>The CommandStore's factory: each Item of a command definition file is a ProxyCommand.</summary>
    public class ProxyCommandFactory : ICommandFactory
    {
        public ISearchableCommand CreateCommand(string commandDefinitionPath, XElement command)
        {
            return new ProxyCommand(commandDefinitionPath, command);
        }
    }
}
