using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Command-line parser: "-Name value", "--Name=value", "/Name:value" give Name its value;
    /// a flag with no value reads "true"; an absent name reads null; names ignore case.
    /// </summary>
    public class Arguments
    {
        private readonly StringDictionary _parameters = new StringDictionary();

        public Arguments(string[] args)
        {
            Regex splitter = new Regex(@"^(?:-{1,2}|/)([^=:]+)(?:[=:](.*))?$");
            string waiting = null;
            foreach (string arg in args)
            {
                Match m = arg == null ? Match.Empty : splitter.Match(arg);
                if (!m.Success)
                {
                    // A plain word is the value of the name before it; a word with no name is skipped.
                    if (waiting != null && !_parameters.ContainsKey(waiting))
                        _parameters.Add(waiting, arg == null ? null : arg.Trim('"'));
                    waiting = null;
                    continue;
                }
                if (waiting != null && !_parameters.ContainsKey(waiting))
                    _parameters.Add(waiting, "true");
                waiting = null;
                string name = m.Groups[1].Value;
                if (m.Groups[2].Success)
                {
                    if (!_parameters.ContainsKey(name))
                        _parameters.Add(name, m.Groups[2].Value.Trim('"'));
                }
                else
                {
                    waiting = name;
                }
            }
            if (waiting != null && !_parameters.ContainsKey(waiting))
                _parameters.Add(waiting, "true");
        }

        public string this[string param]
        {
            get { return _parameters[param]; }
        }
    }
}
